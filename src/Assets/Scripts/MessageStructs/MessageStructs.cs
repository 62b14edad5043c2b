using IXVELIX.Messages;
using UnityEngine;
using System.Collections.Generic;

/*
============================================
    Referencing:
============================================
- Global: Referenced across the game
- Entity: References a game entity
- Non Entity: Reference between components and GOs

============================================
    Programming conventions:
============================================
- The command result messages are posted on the component
*/

namespace MSGS
{
    // -----------------------
    // Tutorial
    // -----------------------
    public class TUTORIAL_MSG_UPDATE : MSG { public string Title, Description; public float Progress; public string ProgressText;  /* Reference: Local */ }
    /// <summary>
    /// Every bool here starts false, so positionBottom, UseProgress and moveAnimation stay off
    /// unless the sender sets them. Title and Description are null when not assigned.
    /// </summary>
    public class TUTORIAL_MSG_SHOW : MSG { public string Title, Description; public bool positionBottom; public bool UseProgress; public float Progress; public string ProgressText; public bool moveAnimation; /* Reference: Local */ }
    public class TUTORIAL_MSG_CLOSE : MSG { /* Reference: Local */ }
    /// <summary>
    /// toPosition has no initializer; left unset it is Vector3.zero, the world origin, not the
    /// entity's current position.
    /// </summary>
    public class MOVE_TO_POSITION_FROM_CURRENT : MSG { public Vector3 toPosition; /* Reference: Local */ }

    // -----------------------
    // Path
    // -----------------------
    public class DUSTY_DETACHED_FROM_CHUNK : MSG { public string chunkName; /* Reference: Local */ }
    /// <summary>
    /// Carries both sides of the pass: the point, the entity at that point, the surpassed entity
    /// and the surpasser. Unlike most messages here these are properties, not fields.
    /// </summary>
    public class ENTITY_SURPASSED_POINT : MSG { /* Reference: Local */
        public PathPositionComponent surpassedPoint { get; set; }
        public PathPositionComponent surpassedEntityAtPoint { get; set; }
        public Entity surpassedEntity { get; set; }
        public Entity surpasserEntity { get; set; } }
    public class ENTITY_PATH_TRAVELLED : MSG { /* Reference: Local */ public float deltaDistance { get; set; } }
    public class ENTITY_DISTANCE_FLOATED : MSG { /* Reference: Local */ public float deltaDistance { get; set; } }
    public class ENTITY_PRE_FLOAT : MSG { /* Reference: Local */ }
    public class ENTITY_ATTACHED : MSG { /* Reference: Local */ }
    public class ENTITY_DETACHED : MSG { /* Reference: Local */ }
    /// <summary>
    /// As with MOVE_TO_POSITION_FROM_CURRENT, an unset toPosition is Vector3.zero.
    /// </summary>
    public class ENTITY_LAUNCH : MSG { public Vector3 toPosition; /* Reference: Local */ }
    public class ENTITY_REACHED_END_OF_PATH : MSG { /* Reference: Local */ }

    public class PATH_ENABLE_MIRROR : MSG { /* Reference: Local */ }
    public class PATH_DISABLE_MIRROR : MSG { /* Reference: Local */ }

    /// <summary>
    /// Only the queue message names a chunk; PATH_CREATE_CHUNK and PATH_REMOVE_CHUNK carry no data,
    /// so nothing in them says which chunk is meant.
    /// </summary>
    public class PATH_QUEUE_CHUNK : MSG { public string chunkName; /* Reference: Local */ }
    public class PATH_CREATE_CHUNK : MSG { /* Reference: Local*/ }
    public class PATH_REMOVE_CHUNK : MSG { /* Reference: Local */ }
    public class PATH_CHUNK_CREATED : MSG { public PathChunk pathChunk; /* Reference: Local */ }

    public class PATH_COMPLETE : MSG { public Entity entity; /* Reference: Local */ }

    // -----------------------
    // Pickup
    // -----------------------
    public class PICKED_UP_ENTITY : MSG { public Entity ent; /* Reference: Global */ }
    public class START_MAGNET : MSG { public Transform targetTransform; public Entity targetEntity; /* Reference: Non Entity */ }
    public class STOP_MAGNET : MSG { /* Reference: Non Entity */ }

    // -----------------------
    // Entity input
    // -----------------------
    public class INPUT_JUMP : MSG { /* Reference: Non Entity */ }

    public class INPUT_AIM_START : MSG { /* Reference: Non Entity */ }
    public class INPUT_AIM_STOP : MSG { /* Reference: Non Entity */ }
    public class INPUT_AIM_CANCEL_STARTED : MSG { /* Reference: Non Entity */ }
    public class INPUT_AIM_JUMP_STARTED : MSG { /* Reference: Non Entity */ }
    public class INPUT_JUMPED : MSG { /* Reference: Non Entity */ }

    public class VALID_JUMP : MSG { /* Reference: Non Entity */ }
    public class VALID_AIM_START : MSG { /* Reference: Non Entity */ }
    public class VALID_AIM_STOP : MSG { /* Reference: Non Entity */ }
    public class VALID_AIM_CANCEL_STARTED : MSG { /* Reference: Non Entity */ }
    public class VALID_AIM_JUMP_STARTED : MSG { /* Reference: Non Entity */ }

    // -----------------------
    // Audio
    // -----------------------
    public class AUDIO_STOP_ON_TRANSFORM : MSG { public AudioConfig audio; public Transform targetTransform;  /* Reference: Non Entity */ }
    public class AUDIO_PLAY_ON_TRANSFORM : MSG { public AudioConfig audio; public Transform targetTransform;  /* Reference: Non Entity */ }
    public class AUDIO_PLAY : MSG { public AudioConfig audio;  /* Reference: Non Entity */ }
    public class AUDIO_STOP : MSG { public AudioConfig audio;  /* Reference: Non Entity */ }
    /// <summary>
    /// audioType has no initializer, so when unset it holds the zero value of
    /// AudioConfig.AudioTypes rather than meaning no type.
    /// </summary>
    public class AUDIO_STOP_TYPE : MSG { public AudioConfig.AudioTypes audioType; /* Reference: Non Entity */ }
    public class AUDIO_SOURCE_DISABLED : MSG { public AudioSource source; /* Reference: Local */ }

    // -----------------------
    // Dusty
    // -----------------------
    public class DUSTY_GAINED_CHARGE : MSG { /* Reference: Global */ }
    public class DUSTY_LOST_CHARGE : MSG { /* Reference: Global */ }
    public class DUSTY_DEATH : MSG { /* Reference: Global */ }
    public class DUSTY_POCKET_REACHED : MSG { /* Reference: Global */ }
    public class DUSTY_POCKET_EXIT : MSG { /* Reference: Global */ }
    public class DUSTY_GAINED_SHIELD : MSG { /* Reference: Global */ }
    public class DUSTY_LOST_SHIELD : MSG { /* Reference: Global */ }


    /// <summary>
    /// time is zero unless the sender sets it.
    /// </summary>
    public class DUSTY_INVINCIBILITY_ADD_TIME : MSG { public float time; /* Reference: Global */ }
    public class DUSTY_INVINCIBILITY_OFF : MSG { /* Reference: Global */ }
    public class DUSTY_INVINCIBILITY_ON : MSG { /* Reference: Global */ }

    public class DUSTY_PICKUP_CLOUD : MSG { /* Reference: Global */ }
    public class DUSTY_PICKUP_SHIELD : MSG { /* Reference: Global */ }
    public class DUSTY_PICKUP_POWER : MSG { /* Reference: Global */ }
    public class DUSTY_PICKUP_SCORE_MULT : MSG { /* Reference: Global */ }

    /// <summary>
    /// Has no Reference note. PreviousAvailable lets a receiver tell a gain from a loss: Max 3,
    /// Available 1, PreviousAvailable 2 means one shield went down.
    /// </summary>
    public class DUSTY_SHIELD_UPDATED : MSG { public int Max, Available, PreviousAvailable; }

    /// <summary>
    /// An unset airTimeColor is Color's zero value, transparent black.
    /// </summary>
    public class DUSTY_AIR_TIME_LEFT_UPDATED : MSG { public FloatComponent floatyData; public Color airTimeColor; /* Reference: Global */ }

    public class DUSTY_ENERGY_START_DRAIN : MSG { /* Reference: Global */ }
    public class DUSTY_ENERGY_STOP_DRAIN : MSG { /* Reference: Global */ }
    public class DUSTY_OUT_OF_ENERGY : MSG { /* Reference: Global */ }
    public class DUSTY_ENERGY_BAR_READY : MSG { /* Reference: Global */ }

    /// <summary>
    /// An unset position is Vector3.zero.
    /// </summary>
    public class DUSTY_POW : MSG { public Vector3 position; /* Reference: Global */ }
    
    public class DUSTY_ENABLE_SUPER_FIST : MSG { /* Reference: Non Entity */ }
    public class DUSTY_ENABLE_SUPER_SPEED : MSG { /* Reference: Non Entity */ }
    public class DUSTY_DEATH_REASON : MSG {
        /// <summary>
        /// Left unset this reads as Unknown, because Unknown is the first member and therefore the
        /// zero value.
        /// </summary>
        public DeathReasons DeathReason;
        public enum DeathReasons
        {
            Unknown,
            FloatyDeath,
            EnemyHit,
            EatenByBob,
            /// <summary>
            /// Append new reasons after this one so earlier members keep their numeric values
            /// wherever they are stored or compared as integers.
            /// </summary>
            EndRunFromPause
        }
    }

    // -----------------------
    // Camera
    // -----------------------
    public class ENTITY_STOP_CAMERA_FOLLOW : MSG { /* Reference: Non Entity */ }
    public class ENTITY_START_CAMERA_FOLLOW : MSG { /* Reference: Non Entity */ }

    /// <summary>
    /// None of these fields has a default; a post that sets none of them sends Duration, Magnitude
    /// and FadeOutTime as zero.
    /// </summary>
    public class ENABLE_CAMERA_SHAKE : MSG { /* Reference: Non Entity */
        public float Duration;
        public float Magnitude, FadeOutTime;
    }

    // -----------------------
    // Misc
    // -----------------------
    public class MISC_DELAYED_TRIGGER : MSG { public float time; }
    public class MISC_DELAYED_TRIGGER_CANCEL : MSG { }

    public class MISC_CURRENT_PLAYER_DATA_COMPONENT : MSG { public PlayerDataComponent playerData; }


    // -----------------------
    // Background
    // -----------------------
    public class BACKGROUND_START_TRANSITION : MSG { public string textureName; }
    public class BACKGROUND_SET_IMMIDIATE : MSG { public string textureName; }

    // -----------------------
    // Gameflow
    // -----------------------
    public class GAME_STARTED : MSG { /* Reference: Global */ }
    public class GAME_RESTART_GAME : MSG { /* Reference: Global */ }
    public class GAME_IS_OVER : MSG { /* Reference: Global */ }

    // -----------------------
    // Shop
    // -----------------------
    public class ITEM_SET_FAVORITE : MSG { public bool toState = false; /* Reference: Global */ }
    public class ITEM_REFRESH_LEVEL : MSG { /* Reference: Non Entity */ }

    /// <summary>
    /// slot is declared after the Reference note but still belongs to the message. It is 0 when
    /// unset, so an unset slot cannot be told apart from slot 0.
    /// </summary>
    public class ITEM_EQUIPPED : MSG { public Entity item; /* Reference: Global */ public int slot; }
    public class ITEM_UNEQUIPPED : MSG { public Entity item;  /* Reference: Global */ public int slot; }

    public class ITEM_PRE_SALVAGE : MSG { /* Reference: Non Entity */ }
    public class ITEM_SALVAGE : MSG { /* Reference: Non Entity */ }
    public class ITEM_CREATED : MSG { public Entity entity; /* Reference: Non Entity */ }
    public class ITEM_DESTROYED : MSG { public Entity entity; /* Reference: Non Entity */ }
    public class ITEM_UPGRADE_FINISH_NOW : MSG { /* Reference: Non Entity */ }
    public class ITEM_UPGRADE_LEVEL : MSG { /* Reference: Non Entity */ }
    public class ITEM_UPGRADE_STARTED : MSG { /* Reference: Non Entity */ }
    public class ITEM_PRE_UPGRADE_STARTED : MSG { /* Reference: Non Entity */ }
    public class ITEM_UPGRADE_COMPLETE : MSG { /* Reference: Non Entity */ }
    public class ITEM_UPGRADE_TICK : MSG { /* Reference: Non Entity */ }
    public class ITEM_SPEEDUP : MSG { /* Reference: Non Entity */ }
    public class ITEM_PREMIUM_FINISH : MSG { /* Reference: Non Entity */ }
    public class ITEM_UPGRADE_PRICE : MSG { public int price; /* Reference: Non Entity */ }

    public class ITEM_FAVORITE_UPDATED : MSG { /* Reference: Non Entity */ }

    public class ITEM_SELECTED : MSG { public Entity entity; /* Reference: Non Entity */ }
    /// <summary>
    /// As with ITEM_SET_FAVORITE, toState starts false, so a post that leaves it alone sends false.
    /// </summary>
    public class ITEM_SWAP_MODE : MSG { public bool toState = false; }
    
    public class ITEM_VIEWED : MSG { /* Reference: Non Entity */ }
    public class ITEM_REQUESTED_REDREAW : MSG { /* Reference: Non Entity */ }
    /// <summary>
    /// items is null unless the sender assigns a list; when it does, receivers get that same list
    /// object, not a copy.
    /// </summary>
    public class ITEMS_REWARDED : MSG {
        public List<Entity> items; /* Reference: Non Entity */
    }

    // -----------------------
    // Quests
    // -----------------------
    public class QUEST_STARTED : MSG { /* Reference: Global */ }
    public class QUEST_STOPPED : MSG { /* Reference: Global */ }
    public class QUEST_PROGRESS_UPDATED : MSG { public Entity quest; /* Reference: Global */ public float deltaValue { get; set; } }
    public class QUEST_COMPLETED : MSG { public Entity quest; /* Reference: Global */  }

    public class QUEST_ADDED_ACTIVE : MSG { public Entity quest; /* Reference: Global */ }
    public class QUEST_REMOVED_ACTIVE : MSG { public Entity quest; /* Reference: Global */ }
    public class QUEST_ADDED_INACTIVE : MSG { public Entity quest; /* Reference: Global */ }
    public class QUEST_REMOVED_INACTIVE : MSG { public Entity quest; /* Reference: Global */ }

    public class QUEST_REMOVED : MSG { public Entity quest; /* Reference: Global */ }
    public class QUEST_ADDED : MSG { public Entity quest; /* Reference: Global */ }

    public class QUEST_DEBUG_PROGRESS : MSG { /* Reference: Non Entity */ }
    public class QUEST_DEBUG_COMPLETE : MSG { /* Reference: Non Entity */ }

    // -----------------------
    // Rewards
    // -----------------------
    public class REWARD_OPENED : MSG { /* Reference: Non Entity */ }
    public class REWARD_GAINED : MSG { public Entity reward; /* Reference: Non Entity */ }

    /// <summary>
    /// Has no Reference note. sType is an enum, so when unset it holds that enum's zero value.
    /// </summary>
    public class FREE_REWARD_CLAIMED : MSG {
        public string company;
        public SocialMediaType sType;
    }

    // -----------------------
    // Entity
    // -----------------------
    public class ENTITY_SUPER_FIST_HIT : MSG { public Vector3 dir, pos; /* Reference: Non Entity */ }

    public class ENTITY_HIT : MSG { public Collider2D collider;  /* Reference: Non Entity */ }
    /// <summary>
    /// Both flags are false when the sender leaves them unset.
    /// </summary>
    public class ENTITY_VULNERABILITY_CHANGED : MSG { public bool isVulnerable; public bool inPocket; /* Reference: Non Entity */}

    public class ENTITY_DEATH : MSG { /* Reference: Global */ }
    public class ENTITY_DESTROY : MSG { /* Reference: Global */ }

    public class ENTITY_PARENT_SET : MSG { public Entity newParent; /* Reference: Global */ }
    public class ENTITY_PARENT_UNSET : MSG { public Entity previousParent;/* Reference: Global */ }

    /// <summary>
    /// Both entities are null unless the sender assigns them.
    /// </summary>
    public class ENTITY_KILLED_ENTITY : MSG { /* Reference: Global */
        public Entity offender;
        public Entity target;
    }

    // -----------------------
    // Effects
    // -----------------------
    public class EFFECT_ENABLE_SLOWMOTION : MSG
    {
        /// <summary>
        /// The initializers mean a post that sets nothing still asks for a slowdown: time scale
        /// 0.5, eased in over 0.3, held for 1, eased out over 1. force starts false.
        /// </summary>
        public bool force = false;
        public float targetTimeScale = 0.5f;
        public float stayDuration = 1f;
        public float easeInDuration = 0.3f;
        public float easeOutDuration = 1f;
        /* Reference: Global */
    }
    public class EFFECT_STOP_SLOWMOTION : MSG
    {
        /// <summary>
        /// Defaults to 1, the same ease-out as EFFECT_ENABLE_SLOWMOTION.
        /// </summary>
        public float easeOutDuration = 1f;
        /* Reference: Global */
    }
    public class EFFECT_START_STROPOSCOPE : MSG { /* Reference: Global */ }
    public class EFFECT_STOP_STROPOSCOPE : MSG { /* Reference: Global */ }

    // -----------------------
    // Scoring
    // -----------------------

    public class ENTITY_NEAR_MISS : MSG { public Entity nearMissTarget; }

    // -----------------------
    // Facebook
    // -----------------------
    public class FB_LOGGED_IN : MSG { /* Reference: Global */ }
    public class FB_USERS_UPDATED : MSG { /* Reference: Global */ }

    // -----------------------
    // REST
    // -----------------------
    public class REST_TOKEN_UPDATED : MSG { /* Reference: Global */ }
    public class REST_TOKEN_VALIDATED : MSG { /* Reference: Global */ }

    // -----------------------
    // Miscellaneous
    // -----------------------
    public class SCORE_MULTIPLIER_UPDATED : MSG { public float newMultiplier; /* Reference: Global */ }
    public class COIN_VALUE_UPDATED : MSG { public float newValue; /* Reference: Global */ }
    public class PLAYER_HIGHSCORE_UPDATED : MSG { public float newHighscore; /* Reference: Global */ }
    
}
