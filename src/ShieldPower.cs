/*
 * Tracks shield hit points for its object and registers itself with RelationManager by object name
 * in Start. DamageShield fades the shield while power stays at zero or above, and at 0 destroys it
 * after 0.6 s. Below zero it destroys it after 0.2 s and kills and pauses the current target.
 */
using UnityEngine;

public class ShieldPower : MonoBehaviour
{
	public GameObject shield;
	
	private int shieldPowerMax = 3; 
	private int shieldPower;
	
	void Start () {
	    RelationManager<ShieldPower>.Register(gameObject.name, GetComponent<ShieldPower>());
	}
    
	void Update (){
	}
	
	public int GetShieldPower(){
	    return shieldPower;
	}
	
	/// <summary>
	/// With power 3, damage 2 leaves 1 and fades; damage 1 more leaves 0, fades and destroys the
	/// shield. Power stays 0 until ResetShieldPower runs, so an earlier hit goes negative at once.
	/// </summary>
	void DamageShield(int damagePower){
	    shieldPower -= damagePower;
	    if(shieldPower < 0){
			if(shield)
				Destroy(shield, 0.2f);
			
			if(GlobalManager.curTarget)
			{
				GlobalManager.curTarget.gameObject.SendMessage("DidDeadInElectricOrLaser");
				RelationManager<InputController>.GetInstance().PauseGame();
			}
	    }
	    else{
			shield.SendMessage("DecreaseAlpha", damagePower);
	    }
		
		if(shieldPower == 0 && shield)
			Destroy(shield, 0.6f);
	}
	    
	/// <summary>
	/// A non-null argument adopts a new shield object. Null re-shows the existing one.
	/// </summary>
	public void ResetShieldPower(GameObject s){
		shieldPower = shieldPowerMax;
		
		if(s)
		{
			shield = s;
		}
		else
		{
			if(shield)
			{
				shield.SendMessage("IncreaseAlpha");
				shield.SendMessage("ScaleShowUp");
			}
		}
	}

	public bool IsAttactedShield()
	{
		if(shield)
			return true;
		return false;
	}
}
