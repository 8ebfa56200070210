/*
 * Drives one pooled coin: it spins its mesh and returns itself to Core_CoinControlSc when it is
 * more than one unit along the player's local -x or the session ends. When collected it flies to a
 * GUI target and then credits the player with its level. Collection starts in OnTriggerEnter,
 * either at once or, while the magnet boost is active, after Update pulls the coin to the
 * character. SlowUpdate, invoked every 0.02 s, switches the trigger radius for the magnet and runs
 * the cleanup checks.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class Core_CoinSc : UnityEngine.MonoBehaviour
{
	public int Level;
	
	public UnityEngine.Transform CoinTransfrom;
	
	public UnityEngine.Transform MyMesh;
	
	public float RotSpeed;
	
	public UnityEngine.Vector3 MyLastPos;
	
	private UnityEngine.Camera GuiCam;
	
	private UnityEngine.Camera MainCam;
	
	private bool PickUpAnim;
	
	private float AnimTimer;
	
	private UnityEngine.Vector3 AnimStartPont;
	
	private UnityEngine.Vector3 AnimEndPont;
	
	private bool MagnetSwitch;
	
	private float OriginTriggerRad;
	
	private UnityEngine.SphereCollider MyCollider;
	
	private bool MagnetPickAnim;
	
	public UnityEngine.GameObject[] coinLevelMesh;
	
	public Core_CoinSc() : base()
	{
		this.Level = 1;
	}
	
	public void Start()
	{
		// A random start offset of up to 0.02 s spreads the coins' SlowUpdate calls apart.
		this.InvokeRepeating("SlowUpdate", UnityEngine.Random.Range(0f, 0.02f), 0.02f);
		this.GuiCam = GameInfo.GuiCamera;
		this.MainCam = GameInfo.MainCamera;
		this.MyCollider = (UnityEngine.SphereCollider)this.transform.GetComponent(typeof(UnityEngine.SphereCollider));
		// Starting trigger radius, restored when the magnet boost ends.
		this.OriginTriggerRad = this.MyCollider.radius;
	}
	
	public void CoinUpdate()
	{
	}
	
	public void Update()
	{
		if (this.gameObject.active)
		{
			if (!this.PickUpAnim)
			{
				UnityEngine.Vector3 meshAngles = this.MyMesh.localEulerAngles;
				meshAngles.y += this.RotSpeed * UnityEngine.Time.deltaTime;
				this.MyMesh.localEulerAngles = meshAngles;
			}
			else
			{
				// The GUI flight lasts 0.4 s, as progress rises 2.5 per second; past 1 the coin is
				// pooled and the player credited with Level.
				float animProgress = (UnityEngine.Time.time - this.AnimTimer) * 2.5f;
				this.transform.position = UnityEngine.Vector3.Lerp(this.AnimStartPont, this.AnimEndPont, (UnityEngine.Time.time - this.AnimTimer) * 2.5f);
				if (animProgress > 1)
				{
					this.PickUpAnim = false;
					GameInfo.CoinControl.ReturnCoin(this);
					GameInfo.PlayerSc.CoinPickUp(this.Level);
				}
			}
			// The magnet pull chases a point 0.11 above the character at RunSpeed + 0.5 per
			// second. A squared distance below 0.025 (about 0.16 units) starts the same GUI flight
			// as a direct hit.
			if (this.MagnetPickAnim)
			{
				UnityEngine.Vector3 target = GameInfo.CharT.position + new UnityEngine.Vector3(0f, 0.11f, 0f);
				this.transform.position = UnityEngine.Vector3.MoveTowards(this.transform.position, target, UnityEngine.Time.deltaTime * (GameInfo.PlayerSc.RunSpeed + 0.5f));
				if ((target - this.transform.position).sqrMagnitude < 0.025f)
				{
					Sound.PlayCoin();
					this.PickUpAnim = true;
					this.MagnetPickAnim = false;
					this.AnimTimer = UnityEngine.Time.time;
					// The character point is projected through the main camera's viewport into GUI
					// camera space, so the flight starts where the coin appears on screen.
					this.transform.position = this.GuiCam.ViewportToWorldPoint(this.MainCam.WorldToViewportPoint(GameInfo.CharT.position + new UnityEngine.Vector3(0f, 0.11f, 0f)));
					this.AnimStartPont = this.transform.position;
					this.AnimEndPont = this.GuiCam.ViewportToWorldPoint(GameInfo.Coin_CoinAnimTrg);
				}
			}
		}
	}
	
	/// <summary>
	/// Shows the mesh for levels 1 to 3 and hides the other two; other values change nothing, and
	/// coinLevelMesh needs at least three entries.
	/// </summary>
	public void SetLevel(int trg)
	{
		if (trg == 1)
		{
			this.Level = 1;
			this.coinLevelMesh[0].SetActive(true);
			this.coinLevelMesh[1].SetActive(false);
			this.coinLevelMesh[2].SetActive(false);
		}
		if (trg == 2)
		{
			this.Level = 2;
			this.coinLevelMesh[0].SetActive(false);
			this.coinLevelMesh[1].SetActive(true);
			this.coinLevelMesh[2].SetActive(false);
		}
		if (trg == 3)
		{
			this.Level = 3;
			this.coinLevelMesh[0].SetActive(false);
			this.coinLevelMesh[1].SetActive(false);
			this.coinLevelMesh[2].SetActive(true);
		}
	}
	
	public void SlowUpdate()
	{
		if (this.gameObject.active && !this.PickUpAnim)
		{
			// Coins more than one unit along the player's local -x are pooled.
			float localX = GameInfo.PlayerT.InverseTransformPoint(this.transform.position).x;
			if (localX < -1)
			{
				GameInfo.CoinControl.ReturnCoin(this);
			}
		}
		// A magnet boost above zero widens the trigger to radius 2; the radius is restored only
		// when the boost is exactly 0.
		if (!this.MagnetSwitch && !(GameInfo.Coin_BoostMagnet <= 0))
		{
			this.MagnetSwitch = true;
			this.MyCollider.radius = 2f;
		}
		if (this.MagnetSwitch && GameInfo.Coin_BoostMagnet == 0)
		{
			this.MagnetSwitch = false;
			this.MyCollider.radius = this.OriginTriggerRad;
		}
		if (this.gameObject.active && !GameInfo.SessionInProgress)
		{
			GameInfo.CoinControl.ReturnCoin(this);
		}
	}
	
	/// <summary>
	/// With the magnet on, a hit only starts the pull; the sound and GUI flight follow when the
	/// coin reaches the character.
	/// </summary>
	public void OnTriggerEnter(UnityEngine.Collider other)
	{
		if (this.MagnetSwitch)
		{
			this.MagnetPickAnim = true;
		}
		else
		{
			Sound.PlayCoin();
			this.PickUpAnim = true;
			this.AnimTimer = UnityEngine.Time.time;
			this.transform.position = this.GuiCam.ViewportToWorldPoint(this.MainCam.WorldToViewportPoint(GameInfo.CharT.position + new UnityEngine.Vector3(0f, 0.11f, 0f)));
			this.AnimStartPont = this.transform.position;
			this.AnimEndPont = this.GuiCam.ViewportToWorldPoint(GameInfo.Coin_CoinAnimTrg);
		}
	}
	
	public void Main()
	{
	}
}
