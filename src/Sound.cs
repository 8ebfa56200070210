/*
 * Central audio control as a static class: IniSound looks up the sound bank, character data,
 * controller and named AudioSources in the scene, and it must run before any other member. Update
 * is meant to be called every frame. It replays registered loop clips, matches all pitches to
 * GameInfo.TimeFlow, fades the magnet and wind loops in or out from boost values, swaps the
 * footstep clip during a boost and lets pickup pitch drift back to 1. The Play methods fire
 * one-shot clips through the camera's AudioSource and are gated by SounActive or MusicActive. The
 * switches toggle these flags and store them in PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public static class Sound
{

    [NonSerialized]
    public static bool SounActive;
    [NonSerialized]
    public static bool MusicActive;
    [NonSerialized]
    public static Core_SoundSc SD;
    [NonSerialized]
    private static Core_CharacteReaderSc CR;
    [NonSerialized]
    private static Core_CharacterControllerSc CC;
    [NonSerialized]
    private static AudioSource ASource;
    [NonSerialized]
    private static AudioSource FootSource;
    [NonSerialized]
    private static AudioSource CoinSource;
    [NonSerialized]
    public static AudioSource MusicSource;
    [NonSerialized]
    private static AudioSource LoopMagnetSource;
    [NonSerialized]
    private static AudioSource LoopWindSource;
    /// <summary>
    /// Rises by 0.05 per coin pickup and eases back toward 1 in Update, so quick pickups climb in
    /// pitch: three in a row give about 1.15.
    /// </summary>
    [NonSerialized]
    private static float CoinPitch = 1f;
    [NonSerialized]
    private static float GemsPitch = 1f;
    /// <summary>
    /// Fade level of the magnet loop from 0 to 1; the loop's volume is this value times 0.15.
    /// </summary>
    [NonSerialized]
    private static float loopAnim_Magnet;
    [NonSerialized]
    private static float loopAnim_Wind;
    [NonSerialized]
    private static bool musicLoop;
    /// <summary>
    /// Clips that UpdateLoop replays as one-shots once their length has elapsed; AddLoop keeps each
    /// clip at most once.
    /// </summary>
    [NonSerialized]
    public static List<AudioLoop> LoopList = new List<AudioLoop>();

    [Serializable]
    public class AudioLoop
    {
        public AudioClip Audio;
        /// <summary>
        /// Length is the clip length minus 0.01 s; LStartTime is the Time.time of the last play,
        /// starting at 0.
        /// </summary>
        public float Length;
        public float LStartTime;
    }

    public static void IniSound()
    {
        SD = (Core_SoundSc)GameObject.Find("SoundControl").GetComponent(typeof(Core_SoundSc));
        CR = (Core_CharacteReaderSc)GameObject.Find("CharacterReader").GetComponent(typeof(Core_CharacteReaderSc));
        CC = (Core_CharacterControllerSc)GameObject.Find("CharacterController").GetComponent(typeof(Core_CharacterControllerSc));
        ASource = (AudioSource)GameObject.Find("Main Camera").GetComponent(typeof(AudioSource));
        FootSource = (AudioSource)GameObject.Find("Audio_Foot").GetComponent(typeof(AudioSource));
        CoinSource = (AudioSource)GameObject.Find("Audio_Coin").GetComponent(typeof(AudioSource));
        MusicSource = (AudioSource)GameObject.Find("Audio_Music").GetComponent(typeof(AudioSource));
        LoopMagnetSource = (AudioSource)GameObject.Find("Audio_MagnetLoop").GetComponent(typeof(AudioSource));
        LoopWindSource = (AudioSource)GameObject.Find("Audio_WindLoop").GetComponent(typeof(AudioSource));
        // Only the magnet and wind sources are set to loop here; the footstep source is looped
        // later by PlayFootsteps.
        LoopMagnetSource.clip = SD.FXSounds.MagnetLoopSound;
        LoopMagnetSource.loop = true;
        LoopWindSource.clip = SD.FXSounds.WindLoopSound;
        LoopWindSource.loop = true;
        FootSource.clip = SD.EnvironmentSounds.Footsteps;
    }

    public static void Update()
    {
        Sound.UpdateLoop();
        Sound.UpdatePitch();
        Sound.UpdateMagnetLoop();
        Sound.UpdateWindLoop();
        Sound.UpdateFootstepsSwitch();
        // Each frame closes a deltaTime share of the gap to 1, so raised pickup pitch decays back
        // over roughly a second or two.
        GemsPitch = Mathf.Lerp(GemsPitch, 1, Time.deltaTime);
        CoinPitch = Mathf.Lerp(CoinPitch, 1, Time.deltaTime);
    }

    public static void UpdatePitch()
    {
        // Every continuous source and the camera's one-shot source follow GameInfo.TimeFlow, so a
        // slower game flow also lowers pitch; CoinSource is left out because its pitch is driven
        // by pickups.
        FootSource.pitch = GameInfo.TimeFlow;
        MusicSource.pitch = GameInfo.TimeFlow;
        LoopMagnetSource.pitch = GameInfo.TimeFlow;
        LoopWindSource.pitch = GameInfo.TimeFlow;
        ASource.pitch = GameInfo.TimeFlow;
    }

    public static void UpdateLoop()
    {
        if (SounActive)
        {
            for (int _count = 0; _count < LoopList.Count; _count++)
            {
                // A clip plays again once its stored length has passed since its last start, so a
                // 2 s clip is relaunched at about 1.99 s intervals and may overlap slightly.
                if ((LoopList[_count].Length + LoopList[_count].LStartTime) < Time.time)
                {
                    LoopList[_count].LStartTime = Time.time;
                    ASource.PlayOneShot(LoopList[_count].Audio, 0.2f);
                }
            }
        }
    }

    public static void UpdateMagnetLoop()
    {
        // While sound is on, the fade eases toward 1 above a magnet value of 0.1 and toward 0
        // below it; with sound off, or a value of exactly 0.1, it drops to 0 at once.
        if (SounActive && (CC.Boost_Magnet > 0.1f))
        {
            loopAnim_Magnet = Mathf.Lerp(loopAnim_Magnet, 1, Time.deltaTime);
        }
        else if (SounActive && (CC.Boost_Magnet < 0.1f))
        {
            loopAnim_Magnet = Mathf.Lerp(loopAnim_Magnet, 0, Time.deltaTime);
        }
        else
        {
            loopAnim_Magnet = 0;
        }
        // Below 0.01 the source is switched off; above it the source is switched on and restarted,
        // so it starts again from the beginning each time it fades back in.
        if ((LoopMagnetSource.active && (loopAnim_Magnet < 0.01f)))
        {
            LoopMagnetSource.active = false;
        }
        if (((!LoopMagnetSource.active && (loopAnim_Magnet > 0.01f))))
        {
            LoopMagnetSource.active = true;
            LoopMagnetSource.Play();
        }
        if ((loopAnim_Magnet > 0.01f))
        {
            // Volume is left as it was while the fade is at or below 0.01, because the source is
            // inactive then.
            LoopMagnetSource.volume = (loopAnim_Magnet * 0.15f);
        }
    }

    public static void UpdateWindLoop()
    {
        // Same fade as the magnet loop, but keyed to an invisible-run value above 1 and scaled to
        // a full volume of 0.1.
        if (SounActive && (CC.Boost_InviRun > 1.0f))
        {
            loopAnim_Wind = Mathf.Lerp(loopAnim_Wind, 1, Time.deltaTime);
        }
        else if (SounActive && (CC.Boost_InviRun < 1))
        {
            loopAnim_Wind = Mathf.Lerp(loopAnim_Wind, 0, Time.deltaTime);
        }
        else
        {
            loopAnim_Wind = 0;
        }
        if ((LoopWindSource.active && (loopAnim_Wind < 0.01f)))
        {
            LoopWindSource.active = false;
        }
        if (((!LoopWindSource.active && (loopAnim_Wind > 0.01f))))
        {
            LoopWindSource.active = true;
            LoopWindSource.Play();
        }
        if ((loopAnim_Wind > 0.01f))
        {
            LoopWindSource.volume = (loopAnim_Wind * 0.1f);
        }
    }

    /// <summary>
    /// Flips the sound flag and stores 1 or 0; nothing else is stopped, and each effect method
    /// checks the flag when called.
    /// </summary>
    public static void SwitchSound()
    {
        if (SounActive)
        {
            SounActive = false;
            PlayerPrefs.SetInt("SounActive", 0);
        }
        else
        {
            SounActive = true;
            PlayerPrefs.SetInt("SounActive", 1);
        }
    }

    public static void SwitchMusic()
    {
        // Turning music off stops the current track; turning it on starts the menu track, not the
        // run track.
        if (MusicActive)
        {
            MusicActive = false;
            PlayerPrefs.SetInt("MusicActive", 0);
            StopMusic();
        }
        else
        {
            MusicActive = true;
            PlayerPrefs.SetInt("MusicActive", 1);
            PlayMenuMusic();
        }
    }

    /// <summary>
    /// Clears every registered loop clip and stops the footsteps; the magnet and wind loops are not
    /// touched.
    /// </summary>
    public static void StopAllLoops()
    {
        LoopList.Clear();
        StopFootsteps();
    }

    public static void PlayMusic()
    {
        if (MusicActive)
        {
            // The run track loops at volume 0.4, while the menu track uses 0.2.
            MusicSource.clip = SD.Music;
            MusicSource.loop = true;
            MusicSource.volume = 0.4f;
            MusicSource.Play();
        }
    }

    public static void MenuTransition()
    {
        if (MusicActive)
        {
            ASource.PlayOneShot(SD.MenuSounds.RunOutro, 0.4f);
        }
    }

    public static void StopMusic()
    {
        MusicSource.Stop();
    }

    public static void PlayMenuMusic()
    {
        if (MusicActive)
        {
            MusicSource.clip = SD.MusicMenu;
            MusicSource.loop = true;
            MusicSource.volume = 0.2f;
            MusicSource.Play();
        }
    }

    public static void PlayRunStart()
    {
        // The run intro plays if either sound or music is on, and is skipped only when both are
        // off.
        if (!MusicActive && !SounActive)
        {
            return;
        }
        ASource.PlayOneShot(SD.MenuSounds.RunIntro, 0.4f);
    }

    public static void AddLoop(AudioClip TrgAudio)
    {
        bool exsistens = false;
        int _count = 0;
        // Linear search by clip reference; when the clip is already registered, nothing is added,
        // so it is never queued twice.
        while (_count < LoopList.Count)
        {
            if (LoopList[_count].Audio != TrgAudio)
            {
                _count++;
                continue;
            }
            exsistens = true;
            break;
        }
        if ((!exsistens))
        {
            Sound.AudioLoop temLoop = new Sound.AudioLoop();
            temLoop.Audio = TrgAudio;
            temLoop.Length = TrgAudio.length - 0.01f;
            LoopList.Add(temLoop);
        }
    }

    public static void RemoveLoop(AudioClip TrgAudio)
    {
        int _count = 0;
        // Removes only the first entry holding this clip, and returns silently when there is none.
        while (true)
        {
            if (_count >= LoopList.Count)
            {
                return;
            }
            if (LoopList[_count].Audio == TrgAudio)
            {
                break;
            }
            _count++;
        }
        LoopList.RemoveAt(_count);
    }

    public static int GetCharGroup()
    {
        // Reads the active character's sound group; a value outside the bank's CharactersSounds
        // array is logged and replaced by 0, so group 0 must exist.
        int group = CR.CharacterData[CR.ActiveChar].SoundGroup;
        int validGroup;
        if (group >= 0 && group < SD.CharactersSounds.Length)
        {
            validGroup = group;
        }
        else
        {
            Debug.LogError("Sound Group Exeption.");
            validGroup = 0;
        }
        return validGroup;
    }

    public static void UpdateFootstepsSwitch()
    {
        if (SounActive)
        {
            bool wasPlaying = false;
            // During a boost (ActiveBoostTime above 0.01) the footsteps switch to the morph clip
            // at volume 0.3; otherwise they use the normal clip at 0.086. When the source was
            // playing before the swap, playback is resumed.
            if ((CC.ActiveBoostTime < 0.01f) && (FootSource.clip != SD.EnvironmentSounds.Footsteps))
            {
                if (FootSource.isPlaying)
                {
                    wasPlaying = true;
                }
                FootSource.clip = SD.EnvironmentSounds.Footsteps;
                FootSource.volume = 0.086f;
                if (wasPlaying)
                {
                    wasPlaying = false;
                    FootSource.Play();
                }
            }
            // A value of exactly 0.01 matches neither branch and leaves the current clip in place.
            if ((CC.ActiveBoostTime > 0.01f) && (FootSource.clip != SD.EnvironmentSounds.FootstepsMorph))
            {
                if (FootSource.isPlaying)
                {
                    wasPlaying = true;
                }
                FootSource.clip = SD.EnvironmentSounds.FootstepsMorph;
                FootSource.volume = 0.3f;
                if (wasPlaying)
                {
                    wasPlaying = false;
                    FootSource.Play();
                }
            }
        }
    }

    public static void PlayFootsteps()
    {
        if (SounActive)
        {
            FootSource.loop = true;
            FootSource.Play();
        }
    }

    public static void StopFootsteps()
    {
        FootSource.Stop();
    }

    public static void PlayCoin()
    {
        if (SounActive)
        {
            // Coins and gems share CoinSource but keep separate pitch counters, so each pickup
            // sets the source pitch from its own counter.
            CoinPitch = CoinPitch + 0.05f;
            CoinSource.pitch = CoinPitch;
            CoinSource.PlayOneShot(SD.FXSounds.Pickup_Soul, 1);
        }
    }

    public static void PlayGems()
    {
        if (SounActive)
        {
            GemsPitch = GemsPitch + 0.05f;
            CoinSource.pitch = GemsPitch;
            CoinSource.PlayOneShot(SD.FXSounds.PickUp, 1);
        }
    }

    public static void PlayCharacterJump()
    {
        if (SounActive)
        {
            int iGroup = GetCharGroup();
            // Any boost time above zero selects the morph variant; Random.Range with int bounds
            // excludes the upper bound, so any index of the clip array can be picked.
            if (CC.ActiveBoostTime > 0)
            {
                ASource.PlayOneShot(SD.CharactersSounds[iGroup].MorphJump[Random.Range(0, SD.CharactersSounds[iGroup].MorphJump.Length)], 0.4f);
            }
            else
            {
                ASource.PlayOneShot(SD.CharactersSounds[iGroup].Jump[Random.Range(0, SD.CharactersSounds[iGroup].Jump.Length)], 0.4f);
            }
        }
    }

    public static void PlayCharacterLand()
    {
        if (SounActive)
        {
            int iGroup = GetCharGroup();
            if (CC.ActiveBoostTime > 0)
            {
                ASource.PlayOneShot(SD.CharactersSounds[iGroup].MorphLand[Random.Range(0, SD.CharactersSounds[iGroup].MorphLand.Length)], 0.4f);
            }
            else
            {
                ASource.PlayOneShot(SD.CharactersSounds[iGroup].Land[Random.Range(0, SD.CharactersSounds[iGroup].Land.Length)], 0.4f);
            }
        }
    }

    public static void PlayCharacterSlip()
    {
        if (SounActive)
        {
            int iGroup = GetCharGroup();
            if (CC.ActiveBoostTime > 0)
            {
                ASource.PlayOneShot(SD.CharactersSounds[iGroup].MorphSlip[Random.Range(0, SD.CharactersSounds[iGroup].MorphSlip.Length)], 0.4f);
            }
            else
            {
                ASource.PlayOneShot(SD.CharactersSounds[iGroup].Slip[Random.Range(0, SD.CharactersSounds[iGroup].Slip.Length)], 0.4f);
            }
        }
    }

    public static void PlayCharacterMorph()
    {
        if (SounActive)
        {
            int iGroup = GetCharGroup();
            ASource.PlayOneShot(SD.CharactersSounds[iGroup].Morph, 0.4f);
        }
    }

    public static void PlayCharacterHit()
    {
        if (SounActive)
        {
            ASource.PlayOneShot(SD.EnvironmentSounds.Hits[Random.Range(0, SD.EnvironmentSounds.Hits.Length)], 0.16f);
        }
    }

    public static void PlayCharacterSlide()
    {
        if (SounActive)
        {
            ASource.PlayOneShot(SD.EnvironmentSounds.Slide, 0.11f);
        }
    }

    public static void PlayCharacterTurn()
    {
        if (SounActive)
        {
            ASource.PlayOneShot(SD.EnvironmentSounds.Turn, 0.04f);
        }
    }

    public static void PlayGolem()
    {
        if (SounActive)
        {
            ASource.PlayOneShot(SD.FXSounds.GolemShouts[Random.Range(0, SD.FXSounds.GolemShouts.Length)], 0.16f);
        }
    }

    public static void PlayRessurect()
    {
        if (SounActive)
        {
            ASource.PlayOneShot(SD.FXSounds.RessurectChoir, 0.16f);
        }
    }

    public static void PlayMagnet()
    {
        if (SounActive)
        {
            ASource.PlayOneShot(SD.FXSounds.MagnetSound, 0.16f);
        }
    }

    public static void PlayShield()
    {
        if (SounActive)
        {
            ASource.PlayOneShot(SD.FXSounds.ShieldSound, 0.16f);
        }
    }

    public static void PlaySpeedBoost()
    {
        if (SounActive)
        {
            ASource.PlayOneShot(SD.FXSounds.SpeedBoostSound, 0.16f);
        }
    }

    public static void PlayScoreStart()
    {
        if (SounActive)
        {
            ASource.PlayOneShot(SD.MenuSounds.ScoreStart, 0.4f);
        }
    }

    public static void PlayBtnClick()
    {
        if (SounActive)
        {
            ASource.PlayOneShot(SD.MenuSounds.BtnSound, 0.1f);
        }
    }

    public static void PlayPopUp()
    {
        if (SounActive)
        {
            ASource.PlayOneShot(SD.MenuSounds.PopUp, 0.3f);
        }
    }

    public static void PlayInAppMini()
    {
        if (SounActive)
        {
            ASource.PlayOneShot(SD.MenuSounds.InAppMini, 0.3f);
        }
    }

    public static void PlayPickUp()
    {
        if (SounActive)
        {
            ASource.PlayOneShot(SD.FXSounds.PickUp, 0.3f);
        }
    }
}
