/*
 * Plays a music file or only swaps the manager's current file, optionally only when nothing is
 * audible.
 */
using UnityEngine;

public class EventPlayMusic : EventBase
{
    public MusicFiles musicFile;

    public bool dontPlaySongJustReplace;

    [SerializeField] private bool onlyPlayIfNoMusicIsPlaying;

    public override void Trigger()
    {
        

        // Counts as silent when the music source is stopped or its volume is 0 or below, for
        // example after a fade-out; otherwise nothing changes.
        if (onlyPlayIfNoMusicIsPlaying == true)
        {
            if (MusicManager.instance.myAudioSource.isPlaying == false || MusicManager.instance.myAudioSource.volume <= 0)
            {
                PlayOrReplaceSong();
            }
        }


        // The two checks are exclusive, so each trigger plays or replaces at most once.
        if(onlyPlayIfNoMusicIsPlaying == false)
        {
            PlayOrReplaceSong();
        }



        NextInLine();
    }


    private void PlayOrReplaceSong()
    {
        if (dontPlaySongJustReplace == false)
        {
            MusicManager.instance.PlaySong(musicFile);
        }
        else
        {
            // Only assigns the file without starting playback.
            MusicManager.instance.myMusicFile = musicFile;
        }
    }
}
