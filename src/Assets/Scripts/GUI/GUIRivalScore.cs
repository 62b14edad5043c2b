/*
 * Shows, in a HUD element, how many points the player still needs to pass the lowest-scoring
 * friend, driven by message-bus events. Initialize subscribes the handlers and hides the element.
 * The friends-updated handler sorts the friends by score and shows the element. Update compares
 * the latest player score against the last friend each frame, plays a voice clip and drops that
 * friend once beaten.
 */
using MSGS;
using TMPro;
using IXVELIX.Messages;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;

public class GUIRivalScore : MonoBehaviour, GUIInitialize
{
    [UnityEngine.SerializeField]
    TextMeshProUGUI rivalScore;
    [UnityEngine.SerializeField]
    Image rivalImage;
    [UnityEngine.SerializeField]
    GameObject self;

    IList<User> friends;
    /// <summary>
    /// Latest value from PLAYER_SCORE_UPDATED, compared against rival scores in Update.
    /// </summary>
    float score;
    
    public void Initialize()
    {
        MSGer.AddListener<FB_USERS_UPDATED>(OnFbUsersUpdated);
        MSGer.AddListener<FB_LOGGED_IN>(OnRestartGame);
        MSGer.AddListener<GAME_RESTART_GAME>(OnRestartGame);
        MSGer.AddListener<PLAYER_SCORE_UPDATED>(x => {
            score = x.score;
        });
        
        self.SetActive(false);
    }

    void OnRestartGame(MSG msg)
    {
        if (UserHandler.Connected)
        {
            UserHandler.UpdateFriends();
            // Descending order puts the lowest-scoring friend last, so Last() is the first rival
            // the player passes.
            friends = UserHandler.friends.Values.ToList().OrderByDescending(x => x.Score).ToList();
        }
    }

    void OnFbUsersUpdated(MSG msg)
    {
        if (UserHandler.Connected)
        {
            friends = UserHandler.friends.Values.ToList().OrderByDescending(x => x.Score).ToList();
            self.SetActive(true);
            
            User rival;
            if (friends != null && friends.Count != 0)
            {
                rival = friends.Last();

                rivalScore.text = rival.Score.ToString();
                rivalImage.sprite = rival.Portrait;
            }
            else
            {
                var player = UserHandler.player;
                rivalImage.sprite = player.Portrait;
                rivalScore.text = player.Score.ToString("0");
            }
        }
        else self.SetActive(false);
    }

    public void Update()
    {
        if (UserHandler.Connected)
        {
            float dif = 0;
            if (friends != null && friends.Count != 0)
            {
                var rival = friends.Last();
                dif = rival.Score - score;
                // A negative gap means the player has passed this rival, e.g. rival 120 and score
                // 150 give -30.
                if (dif < 0)
                {
                    MSGer.Post<AUDIO_PLAY>(msg =>
                    {
                        msg.audio = ReferenceGetter.GetReference<AudioConfig>("Audio/Config/Voice/BeatScoreVoice", true);
                    });
                    // Removing the beaten rival makes the next-lowest friend the target; if none
                    // remain, the removed rival is still used for this frame.
                    friends.Remove(rival);
                    if (friends.Count != 0) rival = friends.Last();
                }
                dif = rival.Score - score;
                rivalImage.sprite = rival.Portrait;
            }
            else
            {
                dif = UserHandler.player.Score - score;
                rivalImage.sprite = UserHandler.player.Portrait;
            }

            // The cast truncates toward zero, so a gap of 12.7 shows as 12.
            rivalScore.text = ((int)dif).ToString();
        }
    }
}
