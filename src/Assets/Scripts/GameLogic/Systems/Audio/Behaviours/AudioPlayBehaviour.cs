/*
 * Plays, stops and ranks game audio in response to messages. The four audio message handlers check
 * an AudioConfig and pass it to PlayAudio, StopAudio or StopAudioOfType. Players are pooled:
 * PlayNew moves one from inactiveAudioPlayers to activeAudioPlayers, and PlayerStopped, wired to
 * each player's OnPlayFinished event, moves it back. Alongside this, activeAudioPriorities and
 * highestActivePriority track which active players sit below the top priority, and those players
 * are flagged LowPriority. Audio listeners exist between OnStarted and OnStopped, while the
 * game-state listeners that swap music exist between OnEntityAttached and OnPreEntityDetached.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using MSGS;


public class AudioPlayBehaviour : EntityBehaviour
{
    /// <summary>
    /// Largest Priority among active players, or 0 when none are active; players below it are
    /// flagged LowPriority.
    /// </summary>
    private int highestActivePriority = 0;

    private Stack<AudioPlayer> inactiveAudioPlayers = new Stack<AudioPlayer>();
    private List<AudioPlayer> activeAudioPlayers = new List<AudioPlayer>();

    /// <summary>
    /// Holds one entry per active player with its config's Priority; duplicates are kept, so each
    /// stop removes exactly one matching entry.
    /// </summary>
    private List<int> activeAudioPriorities = new List<int>();

    public override List<Type> GetIncompatibleBehaviours()
    {
        return null;
    }

    protected override bool UseUpdate()
    {
        return false;
    }

    protected override void OnStarted()
    {
        IXVELIX.Messages.MSGer.AddListener<MSGS.AUDIO_PLAY_ON_TRANSFORM>(AUDIO_PLAY_WITH_TRANSFORM);
        IXVELIX.Messages.MSGer.AddListener<MSGS.AUDIO_PLAY>(AUDIO_PLAY);
        IXVELIX.Messages.MSGer.AddListener<MSGS.AUDIO_STOP>(AUDIO_STOP);
        IXVELIX.Messages.MSGer.AddListener<MSGS.AUDIO_STOP_TYPE>(AUDIO_STOP_TYPE);
    }

    protected override void OnStopped()
    {
        IXVELIX.Messages.MSGer.RemoveListener<MSGS.AUDIO_PLAY_ON_TRANSFORM>(AUDIO_PLAY_WITH_TRANSFORM);
        IXVELIX.Messages.MSGer.RemoveListener<MSGS.AUDIO_PLAY>(AUDIO_PLAY);
        IXVELIX.Messages.MSGer.RemoveListener<MSGS.AUDIO_STOP>(AUDIO_STOP);
        IXVELIX.Messages.MSGer.RemoveListener<MSGS.AUDIO_STOP_TYPE>(AUDIO_STOP_TYPE);
    }

    /// <summary>
    /// A null config logs an error and a config with an empty Clips array logs a warning; both are
    /// rejected, so stop requests also need a config with clips.
    /// </summary>
    public bool IsValid(AudioConfig audio)
    {
        if (audio == null)
        {
            Debug.LogError("Tried to play null AudioConfig");
            return false;
        }

        if (audio.Clips.Length == 0)
        {
            Debug.LogWarning("Trying to play the AudioConfig: " + audio.name + ", but AudioConfig has no clips");
            return false;
        }

        return true;
    }

    void AUDIO_PLAY_WITH_TRANSFORM(MSGS.AUDIO_PLAY_ON_TRANSFORM obj)
    {
        if (!IsValid(obj.audio))
            return;
        PlayAudio(obj.audio, obj.targetTransform);
    }

    void AUDIO_PLAY(MSGS.AUDIO_PLAY obj)
    {
        if (!IsValid(obj.audio))
            return;
        PlayAudio(obj.audio, null);
    }

    void AUDIO_STOP(MSGS.AUDIO_STOP obj)
    {
        if (!IsValid(obj.audio))
            return;
        StopAudio(obj.audio);
    }

    void AUDIO_STOP_TYPE(MSGS.AUDIO_STOP_TYPE obj)
    {
        StopAudioOfType(obj.audioType);
    }

    /// <summary>
    /// Each new player is subscribed to OnPlayFinished once, when it is created, so a player popped
    /// from the pool keeps that subscription.
    /// </summary>
    private AudioPlayer GetPlayer()
    {
        if (inactiveAudioPlayers.Count == 0)
        {
            AudioPlayer audioPlayer = new AudioPlayer();
            audioPlayer.OnPlayFinished += PlayerStopped;
            return audioPlayer;
        }
        return inactiveAudioPlayers.Pop();
    }


    private void PlayAudio(AudioConfig audio, Transform target)
    {
        // A category switched off in RRCOMSettings drops the request without stopping audio of
        // that category that is already playing.
        if (audio.Type == AudioConfig.AudioTypes.Music && !RRCOMSettings.Instance.MusicOn)
            return;
        if (audio.Type == AudioConfig.AudioTypes.SFX && !RRCOMSettings.Instance.SFXOn)
            return;
        if (audio.Type == AudioConfig.AudioTypes.Voice && !RRCOMSettings.Instance.VoiceOn)
            return;

        // Stop is called on every active voice player before the new voice request is handled.
        if (audio.Type == AudioConfig.AudioTypes.Voice)
            StopAudioOfType(audio.Type);

        switch (audio.PlayRequestMode)
        {
            // IgnoreConcurrent starts only if no active player holds this same config, PlayNew
            // stops those players first, and PlayConcurrent always adds another player.
            case AudioConfig.PlayRequestModes.IgnoreConcurrent:
                if (!activeAudioPlayers.Exists(x => x.audio == audio))
                {
                    PlayNew(audio, target);
                }
                break;
            case AudioConfig.PlayRequestModes.PlayNew:
                StopAudio(audio);
                PlayNew(audio, target);
                break;
            case AudioConfig.PlayRequestModes.PlayConcurrent:
                PlayNew(audio, target);
                break;
        }
    }

    private void StopAudio(AudioConfig audio)
    {
        // The matching players are copied into a new list first, so the loop does not walk
        // activeAudioPlayers itself, which PlayerStopped changes.
        List<AudioPlayer> playersToStop = new List<AudioPlayer>(activeAudioPlayers.Where(x => x.audio == audio));
        foreach (var item in playersToStop)
        {
            item.Stop();
        }
    }

    private void StopAudioOfType(AudioConfig.AudioTypes audioType)
    {
        // Players with a null config are skipped before their Type is read.
        List<AudioPlayer> playersToStop = new List<AudioPlayer>(activeAudioPlayers.Where(x => x.audio != null && x.audio.Type == audioType));
        foreach (var item in playersToStop)
        {
            item.Stop();
        }
    }

    private void PlayNew(AudioConfig audio, Transform target)
    {
        AudioPlayer audioPlayer = GetPlayer();
        // The player joins activeAudioPlayers before the priority check, so RefreshPriorities also
        // sets its own flag. For example, with priorities 2 and 5 active, a new 7 raises the
        // highest to 7 and flags both older players, a new 3 is just flagged low, and a new 5 is
        // not flagged.
        activeAudioPlayers.Add(audioPlayer);
        audioPlayer.Play(audio, target);

        activeAudioPriorities.Add(audio.Priority);
        if (audio.Priority > highestActivePriority)
        {
            highestActivePriority = audio.Priority;
            RefreshPriorities();
        }
        else if (audio.Priority < highestActivePriority)
        {
            audioPlayer.LowPriority = true;
        }
        else
        {
            audioPlayer.LowPriority = false;
        }
    }

    private void PlayerStopped(AudioPlayer player)
    {
        activeAudioPlayers.Remove(player);
        inactiveAudioPlayers.Push(player);

        // List.Remove drops one matching entry, and only stopping a player at the top priority can
        // lower it. With 5, 5 and 2 active, stopping one 5 leaves the max at 5 and nothing
        // changes; stopping the other leaves 2, which becomes the highest and is unflagged.
        activeAudioPriorities.Remove(player.audio.Priority);
        if (player.audio.Priority == highestActivePriority)
        {
            if (activeAudioPriorities.Count > 0)
            {
                int newHighestActivePriority = activeAudioPriorities.Max();
                if (highestActivePriority != newHighestActivePriority)
                {
                    highestActivePriority = newHighestActivePriority;
                    RefreshPriorities();
                }
            }
            else
            {
                // No players remain, so there is nothing to refresh, and the next PlayNew compares
                // against 0.
                highestActivePriority = 0;
            }
        }
    }

    /// <summary>
    /// Recomputes every active player's flag against highestActivePriority; a player equal to the
    /// highest is not low.
    /// </summary>
    private void RefreshPriorities()
    {
        foreach (AudioPlayer ap in activeAudioPlayers)
        {
            ap.LowPriority = ap.audio.Priority < highestActivePriority;
        }
    }

    protected override void OnEntityAttached()
    {
        for (int i = 0; i < 5; i++)
            inactiveAudioPlayers.Push(GetPlayer());

        // These listeners are registered here and removed in OnPreEntityDetached, apart from the
        // audio listeners added in OnStarted.
        IXVELIX.Messages.MSGer.AddListener<MSGS.GAME_STARTED>(GameStarted);
        IXVELIX.Messages.MSGer.AddListener<MSGS.DUSTY_DEATH>(GameOver);
        IXVELIX.Messages.MSGer.AddListener<MSGS.GAME_RESTART_GAME>(IdleMode);
    }
    protected void IdleMode(MSGS.GAME_RESTART_GAME msg)
    {
        // Each game-state handler loads configs by resource path, stops the previous screen's
        // music config and starts the next one.
        StopAudio(ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Music/DeathScreenMusicConfig", true));
        PlayAudio(ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Music/MenuMusicConfig", true), null);
    }
    protected void GameStarted(MSGS.GAME_STARTED msg)
    {
        StopAudio(ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Music/MenuMusicConfig", true));
        PlayAudio(ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Music/Gong", true), null);
        PlayAudio(ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Music/MusicConfig", true), null);
    }
    protected void GameOver(MSGS.DUSTY_DEATH msg)
    {
        StopAudio(ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Music/MusicConfig", true));
        PlayAudio(ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Music/DeathScreenMusicConfig", true), null);
    }

    protected override void OnPreEntityDetached()
    {
        IXVELIX.Messages.MSGer.RemoveListener<MSGS.GAME_STARTED>(GameStarted);
        IXVELIX.Messages.MSGer.RemoveListener<MSGS.DUSTY_DEATH>(GameOver);
        IXVELIX.Messages.MSGer.RemoveListener<MSGS.GAME_RESTART_GAME>(IdleMode);
    }

    protected override void OnEntityDestroyed()
    {
    }
}
