/*
 * Holds a pickup kind as a level reward and tags itself as a PickUp, so reward readers can cast to
 * it and read the stored kind.
 */
using UnityEngine;
using System;


    [System.Serializable]
    public class LevelRewardPickUp : LevelRewardObject
    {
        private PickUpType mPickupType;

        public LevelRewardPickUp(PickUpType iTargetType)
        {
            mPickupType = iTargetType;
            type = ObjectType.PickUp;
        }

        public ObjectType Type
        {
            get
            {
                return ObjectType.PickUp;
            }
        }

        public PickUpType PickupType
        {
            get
            {
                // Zero counts as unset here: reading it only logs an error and still returns zero.
                if ((int)this.mPickupType == 0)
                {
                    Debug.LogError("Access to Not Initialized LevelRewardPickUp");
                }
                return this.mPickupType;
            }
        }
    }
