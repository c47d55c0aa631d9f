using UnityEngine;

/// <summary>
/// The shield around a robot. ShieldPower and AttactShield send it these messages: it grows from
/// zero when given or refreshed, and each point of damage takes a third of its alpha.
/// </summary>
public class ShieldEffect : MonoBehaviour
{
	private int shieldPowerMax = 3;
	private Vector3 origScale;

	void Awake()
	{
		origScale = transform.localScale;
	}

	void ScaleShowUp()
	{
		transform.localScale = Vector3.zero;
		iTween.ScaleTo(gameObject, iTween.Hash("scale", origScale, "time", 0.6f, "easetype", "linear"));
	}

	void DecreaseAlpha(int points)
	{
		Color color = GetComponent<Renderer>().material.color;
		color.a -= (float) points / shieldPowerMax;
		GetComponent<Renderer>().material.color = color;
	}

	void IncreaseAlpha()
	{
		Color color = GetComponent<Renderer>().material.color;
		color.a = 1;
		GetComponent<Renderer>().material.color = color;
	}
}
