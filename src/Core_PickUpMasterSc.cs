/*
 * Drives one pickup object: it holds a pooled visual for each pickup kind, shows the chosen one
 * when spawned and applies the effect when touched. Start builds the visuals and must run before
 * PrepereSpawn or OnTriggerEnter, which index them. PrepereSpawn decides whether a kind may appear
 * and sets Mod, and OnTriggerEnter reads Mod to choose the effect. ResRemove and SlowUpdate hide
 * the object again.
 */
using UnityEngine;

public class Core_PickUpMasterSc : MonoBehaviour
{
    GameObject[] MiniPool;
    public Transform[] PickPrefabRef;


    /// <summary>
    /// Index of the shown kind: 0 to 2 call the player's magnet, shield and invisible-run boosts, 3
    /// adds to Boost, and 4 is one gem.
    /// </summary>
    int Mod;

    Core_BoostDataSc BD;
    Core_SesStatControlSc SSC;


    PickUpFx Pfx;

    Core_SesStatControlSc CC;

    public Core_TutorialControlSc Tutorial;

    // Use this for initialization
    public void Start()
    {
        BD = GameObject.Find("BoostData").GetComponent(typeof(Core_BoostDataSc)) as Core_BoostDataSc;
        Pfx = (PickUpFx)GameObject.Find("Fx_PickUp").GetComponent(typeof(PickUpFx));
        SSC = GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc)) as Core_SesStatControlSc;

        // One inactive instance per prefab, at the same index as the Mod value that shows it.
        MiniPool = new GameObject[PickPrefabRef.Length];
        for (int i = 0; i < PickPrefabRef.Length; i++)
        {
            MiniPool[i] = ((Transform)Instantiate(PickPrefabRef[i])).gameObject;
            MiniPool[i].SetActive(false);
        }
        // SlowUpdate runs every 0.02 seconds, starting immediately.
        InvokeRepeating("SlowUpdate", 0, 0.02f);
    }

    public void OnTriggerEnter()
    {
        // Each Mod from 0 to 4 counts one pickup. Any other value only plays the sound and effect
        // before removal.
        if (Mod == 0)
        {
            GameInfo.PlayerSc.Boost_AddMagnet(
                BD.GetPickUpPower(Mod)
                );
            SSC.PickupsCollected++;
        }
        if (Mod == 1)
        {
            GameInfo.PlayerSc.Boost_AddShield(
                BD.GetPickUpPower(Mod)
                );
            SSC.PickupsCollected++;
        }
        if (Mod == 2)
        {
            GameInfo.PlayerSc.Boost_AddInviRun(
                BD.GetPickUpPower(Mod)
                );
            SSC.PickupsCollected++;
        }
        if (Mod == 3)
        {
            GameInfo.PlayerSc.Boost += BD.GetPickUpPower(Mod);

            SSC.PickupsCollected++;
        }
        if (Mod == 4)
        {
            SSC.Cur_Gems += 1;
            SSC.PickupsCollected++;
        }
        Sound.PlayPickUp();
        Pfx.CallPickUp();
        ResRemove();
    }
    public void ResRemove()
    {
        // Parks the object at y = -1000 and detaches the visual before disabling everything. The
        // visual stays unparented until the next spawn re-parents it.
        Vector3 TmpPos = transform.position;
        TmpPos.y = -1000;
        transform.position = TmpPos;
        transform.DetachChildren();
        for (int i = 0; i < PickPrefabRef.Length; i++)
        {
            MiniPool[i].SetActive(false);
        }
        gameObject.SetActive(false);
    }

    public void SlowUpdate()
    {
        if (gameObject.active)
        {
            // Disables the object once it sits more than one unit along negative x in the player's
            // local frame. Unlike ResRemove, this leaves the visual attached.
            if (GameInfo.PlayerT.InverseTransformPoint(transform.position).x < -1)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public bool PrepereSpawn(int _mod)
    {
        bool spawn = false;
        // Gems always spawn during the tutorial. Otherwise Random.Range(0, 10) > 3 passes for 4
        // through 9, a 60 percent chance. Other kinds need a nonzero level in BoostData.
        if (_mod == 4)
        {
            if (Tutorial.TutorialActive)
            {
                spawn = true;
            }
            else
                if (Random.Range(0, 10) > 3)
                {
                    spawn = true;
                }
        }
        else
            if (BD.PickUpData[_mod].CurrentLevel != 0)
            {
                spawn = true;
            }
        if (spawn)
        {
            Mod = _mod;
            for (int i = 0; i < PickPrefabRef.Length; i++)
            {
                MiniPool[i].SetActive(false);
            }

            if (!CC)
            {
                CC = GameObject.Find("SceneControl").GetComponent(typeof(Core_SesStatControlSc)) as Core_SesStatControlSc;
            }
            try
            {
                // With InviRunBoost as the first active power, an invisible-run spawn becomes a
                // Boost pickup 80 percent of the time. Any exception here is swallowed and leaves
                // Mod unchanged.
                if (Mod == 2 && CC.CC.ActiveBoostPowers[0] == BoostPower.InviRunBoost && Random.Range(0f, 1f) > 0.2f)
                {
                    Mod = 3;
                }
            }
            catch (System.Exception)
            {
            }

            transform.DetachChildren();
            Vector3 TmpPos = transform.position;
            TmpPos.y = -1000;
            transform.position = TmpPos;
            // The chosen visual sits at the pickup's origin, turned 180 degrees around y.
            MiniPool[Mod].SetActive(true);
            MiniPool[Mod].transform.parent = transform;
            MiniPool[Mod].transform.localPosition = Vector3.zero;
            MiniPool[Mod].transform.localEulerAngles = new Vector3(0, 180, 0);
            return true;
        }
        return false;
    }

    public void Main()
    {
        
    }
	
}
