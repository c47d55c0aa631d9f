// Stand-in for Umeng's GA (game analytics server client): each call only logs what it would send,
// e.g. "Umeng GA.StartLevel level_1_1" (amounts to 7 digits). Nothing leaves the machine.
using System;
using UnityEngine;

namespace Umeng
{
	public static class GA
	{
		/// <summary>Where a payment was made.</summary>
		public enum PaySource { AppStore }

		/// <summary>Where a bonus came from.</summary>
		public enum BonusSource { Source2 }

		public static void StartLevel(string level) { Send("StartLevel " + level); }

		public static void FinishLevel(string level) { Send("FinishLevel " + level); }

		public static void FailLevel(string level) { Send("FailLevel " + level); }

		public static void SetUserLevel(int level) { Send("SetUserLevel " + level); }

		/// <summary>A payment of real money for an item, with the virtual currency it grants.</summary>
		public static void Pay(double cash, PaySource source, string item, int amount, double price)
		{
			Send(FormattableString.Invariant($"Pay {cash:G7} {source} {item} {amount} {price:G7}"));
		}

		/// <summary>Items bought with virtual currency.</summary>
		public static void Buy(string item, int amount, double price)
		{
			Send(FormattableString.Invariant($"Buy {item} {amount} {price:G7}"));
		}

		/// <summary>Items used up.</summary>
		public static void Use(string item, int amount, double price)
		{
			Send(FormattableString.Invariant($"Use {item} {amount} {price:G7}"));
		}

		/// <summary>Virtual currency given as a bonus.</summary>
		public static void Bonus(double coin, BonusSource source)
		{
			Send(FormattableString.Invariant($"Bonus {coin:G7} {source}"));
		}

		/// <summary>Items given as a bonus.</summary>
		public static void Bonus(string item, int amount, double price, BonusSource source)
		{
			Send(FormattableString.Invariant($"Bonus {item} {amount} {price:G7} {source}"));
		}

		private static void Send(string what)
		{
			Debug.Log("Umeng GA." + what);
		}
	}
}
