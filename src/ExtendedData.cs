using UnityEngine;

/// <summary>
/// Unity stores serialized enum fields as their numeric value. Inserting or reordering members
/// shifts the meaning of saved data.
/// </summary>
[System.Serializable]
public enum LevelObjectiveType  {
	GScore, // Score
	GDistance, // Distance
	GSouls, // Souls
	RScore, // Score while form
	RDistance, // Distance while form
	RSouls, // Souls while form
	SBoostSpendedSouls,
	SCollectSoulShards,
	GForm,
	RForm,
	NewCharacter,
	Tut_1,
	Tut_2,
	Tut_3,
	ReachMountain,
	ReachLava,
	CollectPickUps
}
[System.Serializable]
public enum GSEventType { RunStarted, SoulsCollected, DistanceRunned, } // Always Add to the end, otherwise the save data will be corrupted
[System.Serializable]
public enum MenuOptionType { inApp, func } // Always Add to the end, otherwise the save data will be corrupted
[System.Serializable]
public enum ControlInput { Keyboard, Tablet, Gamepad} // Always Add to the end, otherwise the save data will be corrupted
[System.Serializable]
public enum CurrencyType { Souls, Gems} // Always Add to the end, otherwise the save data will be corrupted
[System.Serializable]
public enum InAppType { Gems, Souls, Character, Restore, StartUp}
[System.Serializable]
public enum CharacterPriceType { Souls, Gems, Promo, Purchase} // Used for showing the price, it does not tell what currency to use
[System.Serializable]
public enum BoostPower { None, SoulBonus, ScoreBonus, ShieldBoost, MagnetBoost, InviRunBoost, BoostRecharge, SpeedDrop } // Always Add to the end, otherwise the save data will be corrupted
[System.Serializable]
public enum skyboxChangeType { HeatSkybox, IceSkybox } // Always Add to the end, otherwise the save data will be corrupted
[System.Serializable]
public enum TutScript{ None, CompleteTut1, CompleteTut2, CompleteTut3, Morph, Pickup, EndTutorial }
[System.Serializable]
public enum TutAnim {
	None,
	ArrowLtoR,
	ArrowRtoL,
	ArrowBtoU,
	ArrowUtoB,
	DeviceTilt,
	FingerTap,
}
[System.Serializable]
public enum TutMsgAnim {
	None,
	ButtomToTop,
	LeftToRight,
	RightToLeft,
	TopToButtom,
}
[System.Serializable]
public enum PickUpType {
	/// <summary>
	/// None comes first, so an unset field means no pick-up.
	/// </summary>
	None, Magnet, Shield, SuperRun, BoostBonus
} // always add to the end, otherwise the JSON saved data will set the new one to wrong mode
[System.Serializable]
public enum PickUpMod {
	PickUpOnly, PickUpAndCoins
}
/// <summary>
/// Members keep their position order. A new member goes at the end so stored values keep their
/// meaning.
/// </summary>
[System.Serializable]
public enum LRevard 
{
	Magnet, Shield, SuperRun, BoostBonus, CoinLevel, Multiplier, Boost, GemReward
}

[System.Serializable]
public enum CoinSet {
	Free, Obstacle, AlwaysJump
}

[System.Serializable]
public enum TriggerType { Crush, HardCrush, Fall, Slip, Slide, RailCrush, BorderCrushL, BorderCrushR, BackCrush, SlideThrow }

[System.Serializable]
public enum lockPriceType { Souls, Gems, InApp, Promo }
