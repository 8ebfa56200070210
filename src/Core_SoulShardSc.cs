/*
 * Runs a rotating soul-shard pickup. Every 0.02 seconds it spins 1 degree, and it goes back to the
 * coin pool once it is behind the player or no run is active. Touching it counts a shard for the
 * current frame.
 */
using System;
using UnityEngine;

[Serializable]
public class Core_SoulShardSc : MonoBehaviour {

	public	void	Start(){
		// The random first delay spreads the shards' updates across ticks.
		InvokeRepeating("SlowUpdate",UnityEngine.Random.Range(0.0f,0.02f),0.02f);
	}
	
	public	void	SlowUpdate(){
		
		transform.eulerAngles = (transform.eulerAngles + new Vector3(0,1,0));
		
		if (gameObject.active){
			Vector3 lP = GameInfo.PlayerT.InverseTransformPoint(transform.position);
			// A local x below -1 means the shard is already behind the player's transform.
			if (lP.x < -1){
				GameInfo.CoinControl.ReturnShard(gameObject);			
			}
		}
		
		if (gameObject.active && !GameInfo.SessionInProgress){
			GameInfo.CoinControl.ReturnShard(gameObject);
		}
		
	}
	
	
	
	public	void	OnTriggerEnter(Collider other){
        
        int count = PlayerPrefs.GetInt("Obj SoulShards");
        PlayerPrefs.SetInt("Obj SoulShards", count + 1);

        Sound.PlayPickUp();
		GameInfo.CoinControl.ReturnShard(gameObject);
	}
	
	
	public void	Main(){}
}
