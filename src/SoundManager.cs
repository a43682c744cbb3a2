/*
 * Plays sound effects and looping background music through two AudioSources, but only when the
 * player's switches in PlayerInfo.Instance allow it. All effects share soundSource, so starting
 * one replaces the clip and pitch of any effect still playing. A delayed effect runs as a
 * coroutine that checks the sound switch only when its delay ends. Choosing a track always stores
 * its clip and loop flag, even with music off, so a later setMusicActive(true) or resumeMusic
 * plays the last chosen track.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Sons et musiques du jeu. Les interrupteurs sont les réglages du joueur gardés par PlayerInfo :
/// aucun son ne joue quand le son est coupé, la musique s'arrête quand elle est coupée.
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Index into sounds; FUSION_0 to FUSION_3 must stay consecutive (Board adds 0 to 3).
    /// </summary>
    public enum SOUND_ID
    {
        ADVENTURER_HIT,
        BUTTON_DOWN,
        BUTTON_STAT_TAB,
        BUY_SELL,
        CHEST_REWARD,
        CHEST_REWARD_ADVENTURER,
        CHEST_REWARD_BOSS,
        CLOSE_CHEST,
        COOL_DOWN,
        CREATE_GEM,
        CREATE_PIECE,
        CREATE_WEAPON,
        DRAGON_FIRE,
        DRINK_POTION,
        EAT_SAUSAGE,
        EPIC_QUEST,
        FREEZE,
        FUSION_0,
        FUSION_1,
        FUSION_2,
        FUSION_3,
        GAME_OVER,
        GIVE_BONUS,
        LAUNCH_HEAVY_MINERAL,
        LAUNCH_MINERAL,
        LAUNCH_TILE,
        LEGENDARY_MESSAGE,
        LEVEL_COMPLETE,
        LEVEL_UP,
        LOAD_HEAVY_MINERAL,
        MERGE_PIECES,
        MINERAL_COMBO_1,
        MINERAL_COMBO_3,
        MINERAL_COMBO_4,
        MOLD_GOBACK,
        NOTIFICATION,
        NPC_LEAVE_BAD,
        OPEN_CHEST,
        OPEN_DOOR,
        OVER_EXPECTATION,
        POPUP_OBJECTS,
        POPUP_REWARD,
        POPUP_TEXTS,
        SELL_FAIL,
        SELL_SUCCESS,
        SPAWN,
        SPELL_CAST,
        SUPER_FAST,
        UNFREEZE,
        USE_STONE,
        WATER_DROP,
        WEAPON_LEGENDARY,
        XP_GAUGE,
    }

    public AudioSource musicSource;
    public AudioSource soundSource;
    // Un clip par SOUND_ID, dans l'ordre de l'enum
    public AudioClip[] sounds;
    public AudioClip titleMusic;
    public AudioClip menuMusic;
    public AudioClip gameMusic;
    public AudioClip bossMusic;

    public void playSound(SOUND_ID pSound, float pPitch)
    {
        if (isSoundActive())
        {
            // The enum value is used as the array index, so the array needs one clip per member,
            // in enum order, 53 in all; FUSION_2, for example, reads sounds[19], and an ID past
            // the array's end throws.
            soundSource.clip = sounds[(int)pSound];
            soundSource.pitch = pPitch;
            soundSource.Play();
        }
    }

    public void playSoundDelay(SOUND_ID pSound, float pDelay)
    {
        playSoundDelay(pSound, pDelay, 1f);
    }

    public void playSoundDelay(SOUND_ID pSound, float pDelay, float pPitch)
    {
        // The coroutine runs on this MonoBehaviour, so a delayed sound is dropped if this object
        // is deactivated or destroyed before the delay ends.
        StartCoroutine(waitAndPlaySound(pSound, pDelay, pPitch));
    }

    private IEnumerator waitAndPlaySound(SOUND_ID pSound, float pDelay, float pPitch)
    {
        yield return new WaitForSeconds(pDelay);
        playSound(pSound, pPitch);
    }

    public void playTitleMusic()
    {
        playMusic(titleMusic);
    }

    public void playMenuMusic()
    {
        playMusic(menuMusic);
    }

    public void playGameMusic()
    {
        playMusic(gameMusic);
    }

    public void playBossMusic()
    {
        playMusic(bossMusic);
    }

    private void playMusic(AudioClip pMusic)
    {
        musicSource.clip = pMusic;
        musicSource.loop = true;
        if (isMusicActive())
        {
            musicSource.Play();
        }
    }

    public void pauseMusic()
    {
        // Pausing ignores the music switch; only resumeMusic and setMusicActive check or change
        // it.
        musicSource.Pause();
    }

    public void resumeMusic()
    {
        if (isMusicActive())
        {
            musicSource.Play();
        }
    }

    public bool isMusicActive()
    {
        return PlayerInfo.Instance.isMusicOn();
    }

    public bool isSoundActive()
    {
        return PlayerInfo.Instance.isSoundOn();
    }

    public void setMusicActive(bool pValue)
    {
        PlayerInfo.Instance.setMusicOn(pValue);
        if (pValue)
        {
            musicSource.Play();
        }
        else
        {
            // Stop rather than Pause, so switching music back on starts the track from its
            // beginning.
            musicSource.Stop();
        }
    }

    public void setSoundActive(bool pValue)
    {
        PlayerInfo.Instance.setSoundOn(pValue);
        if (!pValue)
        {
            // Turning sound on plays nothing at once; only later playSound calls are heard.
            soundSource.Stop();
        }
    }
}
