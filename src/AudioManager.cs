/*
 * Plays background music from one persistent AudioManager, cycling through a garage or race clip
 * list and fading the volume. PlayGarageTrack and PlayRaceTrack hand a list to ChangeTrackList,
 * which fades out, picks a random start track, fades in to 0.3 and restarts MusicPlayer; with
 * music off in settings they only set the clip. MusicPlayer checks once a second and moves to the
 * next track when playback has stopped while toVol is above zero. ChangeState and ChangeVolume
 * share toVol and changingVolume. TogglePauseSounds mutes every other AudioSource on pause and
 * unmutes the stored ones afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    public static AudioManager Access;

    public AudioClip[] GarageClips, RaceClips;
    private AudioClip[] TrackList;
    public AudioSource player;

    /// <summary>
    /// play keeps the MusicPlayer loop running; changingVolume is true while a ChangeVolume fade
    /// runs.
    /// </summary>
    private bool inGarage, play, pause, changingVolume;
    private int TrackID;

    private float toVol;
    /// <summary>
    /// Volume units per unscaled second: 0.1 takes 3 seconds to reach 0.3, while 1.5 takes 0.2
    /// seconds.
    /// </summary>
    public float fadeSpeed;

    private AudioSource[] allAudio;
    private bool racing;

    private RCC_Settings settings;

    // IEnumerator MusicPlayer()  
    //  function to continuously feed the player with tracks. 
    // this function waits one second before continuous checks.
    IEnumerator MusicPlayer()
    {

        WaitForSeconds ws = new WaitForSeconds(1.0f);

        play = true;
        while (play)
        {
            // While the music is off (faded out and paused) the paused track is kept.
            if (!player.isPlaying && toVol > 0f)
            {
                playNextTrack(); // playNextTrack()  function selects the tracks in the playing list circularly.
            }

            yield return ws;
        }

    }
    // playNextTrack() function selects the tracks in the playing list circularly.
    private void playNextTrack()
    {
        // With 3 tracks and TrackID 2, the index wraps back to 0.
        TrackID++;
        if (TrackID >= TrackList.Length)
        {
            TrackID = 0;
        }
        player.clip = TrackList[TrackID];
        player.Play();
    }
    // ChangeVolume()  function fades the player volume towards the target volume. 
    IEnumerator ChangeVolume()
    {
        changingVolume = true;

        // Resumes the paused clip before fading in.
        if (toVol > 0f && !player.isPlaying)
            player.Play();

        // MoveTowards lands exactly on toVol, so this exact comparison ends the loop; toVol is
        // read every frame, so a new target set mid-fade is followed.
        while (player.volume != toVol)
        {
            // Unscaled time keeps the fade going when Time.timeScale is 0.
            player.volume = Mathf.MoveTowards(player.volume, toVol, Time.unscaledDeltaTime * fadeSpeed);

            yield return null;
        }

        if (toVol == 0f)
            player.Pause();

        changingVolume = false;
    }

    IEnumerator ChangeTrackList(AudioClip[] newList)
    {
        // Ends the old MusicPlayer loop at its next check, so it doesn't advance through the old
        // list.
        play = false;
        toVol = 0;

        // Waits for a running fade so two coroutines never drive the volume at once.
        while (changingVolume)
        {
            yield return null;
        }

        if (player.volume != 0) yield return StartCoroutine(ChangeVolume());

        TrackList = newList;
        // The integer Range excludes its upper bound, so with 4 clips it picks 0 to 3.
        TrackID = UnityEngine.Random.Range(0, newList.Length);
        player.clip = TrackList[TrackID];

        toVol = 0.3f;

        StartCoroutine(ChangeVolume());

        StartCoroutine(MusicPlayer());

    }

    public void ChangeState(bool enable)
    {
        fadeSpeed = 1.5f;
        toVol = enable ? 0.3f : 0f;
        // A fade already running picks up the new toVol by itself.
        if (changingVolume == false && player.volume != toVol)
            StartCoroutine(ChangeVolume());
    }

    public void PlayGarageTrack()
    {
        fadeSpeed = 0.1f;

        racing = false;
        if (settings.GameSettings.Music)
        {
            StartCoroutine(ChangeTrackList(GarageClips));
        }
        else
        {
            // Only prepares the clip, so a later ChangeState(true) plays it through ChangeVolume.
            TrackList = GarageClips;
            TrackID = 0;
            player.clip = TrackList[TrackID];
        }
    }

    public void TogglePauseSounds(bool isPauseOn)
    {
        if (settings.GameSettings.Sounds)
        {
            if (isPauseOn)
            {
                // Snapshot taken at pause time; sources created afterwards are not muted.
                allAudio = FindObjectsOfType<AudioSource>();

                foreach (AudioSource audioSource in allAudio)
                {
                    if (audioSource != player)
                    {
                        audioSource.mute = true;
                    }
                }
            }
            else
            {
                if (allAudio == null) return;
                foreach (AudioSource audioSource in allAudio)
                {
                    // Destroyed sources compare equal to null in Unity and are skipped.
                    if (audioSource != null && audioSource != player)
                    {
                        audioSource.mute = false;
                    }
                }
            }
        }

    }

    public void PlayRaceTrack()
    {
        fadeSpeed = 0.1f;

        // Keeps repeated calls from restarting the race list; PlayGarageTrack clears the flag.
        if (!racing)
        {


            if (settings.GameSettings.Music)
            {
                StartCoroutine(ChangeTrackList(RaceClips));
            }
            else
            {
                TrackList = RaceClips;
                TrackID = 0;
                player.clip = TrackList[TrackID];
            }
            racing = true;
        }
    }

    // MonoBehaviour Awake()  function checks if an instance of the AudioManager is already available in the scene. 
    private void Awake()
    {
        if (Access == null)
        {
            DontDestroyOnLoad(gameObject);
            Access = this;
            settings = RCC_Settings.Instance;
            TrackList = GarageClips;
            TrackID = 0;
        }
    }

}
