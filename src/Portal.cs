using UnityEngine;

/// <summary>
/// Finds the level's portals (the objects with PortalSwitchPosition) and picks where a robot
/// entering one of them comes out.
/// </summary>
public class Portal : MonoBehaviour
{
	void Awake()
	{
		RelationManager<Portal>.Register(GetType().ToString(), this);
	}

	public int GetPortalsCount()
	{
		return FindObjectsOfType<PortalSwitchPosition>().Length;
	}

	/// <summary>
	/// Portals are taken in name order; the robot comes out of the one after the named portal (the
	/// first after the last). That portal is disabled for a while so the robot is not sent
	/// straight back.
	/// </summary>
	public Vector3 GetTargetPortalPosition(string portalName)
	{
		PortalSwitchPosition[] portals = FindObjectsOfType<PortalSwitchPosition>();
		System.Array.Sort(portals, (a, b) => string.CompareOrdinal(a.gameObject.name, b.gameObject.name));
		int idx = System.Array.FindIndex(portals, p => p.gameObject.name == portalName);
		GameObject target = portals[(idx + 1) % portals.Length].gameObject;
		target.SendMessage("DisablePortal");
		return target.transform.position;
	}
}
