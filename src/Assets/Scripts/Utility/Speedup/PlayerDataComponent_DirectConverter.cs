/*
 * Defines the FullSerializer mapping for PlayerDataComponent, the largest record here, with
 * twenty-one keys covering reward counts and timestamps, two currency ints, social claims, high
 * score, item lists, quests, tutorial progress and achievements. DoSerialize writes each field
 * under its key; DoDeserialize, working on the instance CreateInstance returns, reads the same
 * keys one block at a time and assigns each result to the model. Nested types such as
 * ItemDataComponent and QuestMetaComponent are passed to the serializer as whole members, and it
 * handles their contents in turn. Every member's fsResult is merged into one, so a bad member is
 * reported but does not stop the rest.
 */
namespace FullSerializer.Speedup {
    public class PlayerDataComponent_DirectConverter : fsDirectConverter<PlayerDataComponent> {
        protected override fsResult DoSerialize(PlayerDataComponent model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            // Keys are written in a fixed order, but reading looks them up by name, so reordering
            // these lines does not affect reading saved data while changing a key string does.
            result += this.SerializeMember(serialized, null, "DailyRewardCount", model.DailyRewardCount);
            result += this.SerializeMember(serialized, null, "LastDailyRewardDateTime", model.LastDailyRewardDateTime);
            result += this.SerializeMember(serialized, null, "PlayerNotifiedDaily", model.PlayerNotifiedDaily);
            result += this.SerializeMember(serialized, null, "FreeCurrency", model.FreeCurrency);
            result += this.SerializeMember(serialized, null, "PremiumCurrency", model.PremiumCurrency);
            result += this.SerializeMember(serialized, null, "ClaimedFacebookReward", model.ClaimedFacebookReward);
            // SocialMediaClaimed is a dictionary keyed by string whose values are themselves
            // dictionaries from SocialMediaType to bool, so the serializer walks both levels.
            result += this.SerializeMember(serialized, null, "SocialMediaClaimed", model.SocialMediaClaimed);
            result += this.SerializeMember(serialized, null, "HighScore", model.HighScore);
            // UnequippedItemsComponents is a List while EquippedItemsComponents is an array; both
            // hold ItemDataComponent, so each element is serialized as an ItemDataComponent.
            result += this.SerializeMember(serialized, null, "UnequippedItemsComponents", model.UnequippedItemsComponents);
            result += this.SerializeMember(serialized, null, "EquippedItemsComponents", model.EquippedItemsComponents);
            result += this.SerializeMember(serialized, null, "PendingRewardsComponents", model.PendingRewardsComponents);
            result += this.SerializeMember(serialized, null, "MetaQuestList", model.MetaQuestList);
            result += this.SerializeMember(serialized, null, "RrItems", model.RrItems);
            result += this.SerializeMember(serialized, null, "RRid", model.RRid);
            result += this.SerializeMember(serialized, null, "FreeRewardTimestamp", model.FreeRewardTimestamp);
            // The spelling of each key string here is what is stored and must match the read side
            // exactly.
            result += this.SerializeMember(serialized, null, "SaveTimestapLocal", model.SaveTimestapLocal);
            result += this.SerializeMember(serialized, null, "SaveTimestampOnline", model.SaveTimestampOnline);
            result += this.SerializeMember(serialized, null, "tutorialChunk", model.tutorialChunk);
            result += this.SerializeMember(serialized, null, "tutorialStage", model.tutorialStage);
            result += this.SerializeMember(serialized, null, "tutorialGUI", model.tutorialGUI);
            result += this.SerializeMember(serialized, null, "achievements", model.achievements);

            return result;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref PlayerDataComponent model) {
            var result = fsResult.Success;
		
            {
                System.Int32 t = model.DailyRewardCount;
                // As in every block below, t is an out argument, so the value first copied from
                // the model is replaced by the call before it is written back.
                result += this.DeserializeMember(data, null, "DailyRewardCount", out t);
                model.DailyRewardCount = t;
            }

            {
                System.DateTime t = model.LastDailyRewardDateTime;
                result += this.DeserializeMember(data, null, "LastDailyRewardDateTime", out t);
                model.LastDailyRewardDateTime = t;
            }

            {
                System.Boolean t = model.PlayerNotifiedDaily;
                result += this.DeserializeMember(data, null, "PlayerNotifiedDaily", out t);
                model.PlayerNotifiedDaily = t;
            }

            {
                System.Int32 t = model.FreeCurrency;
                result += this.DeserializeMember(data, null, "FreeCurrency", out t);
                model.FreeCurrency = t;
            }

            {
                System.Int32 t = model.PremiumCurrency;
                result += this.DeserializeMember(data, null, "PremiumCurrency", out t);
                model.PremiumCurrency = t;
            }

            {
                System.Boolean t = model.ClaimedFacebookReward;
                result += this.DeserializeMember(data, null, "ClaimedFacebookReward", out t);
                model.ClaimedFacebookReward = t;
            }

            {
                // The full nested type is spelled out so DeserializeMember<T> is resolved for
                // exactly this dictionary shape; the result replaces the whole SocialMediaClaimed
                // dictionary.
                System.Collections.Generic.Dictionary<System.String,System.Collections.Generic.Dictionary<SocialMediaType,System.Boolean>> t = model.SocialMediaClaimed;
                result += this.DeserializeMember(data, null, "SocialMediaClaimed", out t);
                model.SocialMediaClaimed = t;
            }

            {
                System.Single t = model.HighScore;
                result += this.DeserializeMember(data, null, "HighScore", out t);
                model.HighScore = t;
            }

            {
                System.Collections.Generic.List<ItemDataComponent> t = model.UnequippedItemsComponents;
                result += this.DeserializeMember(data, null, "UnequippedItemsComponents", out t);
                model.UnequippedItemsComponents = t;
            }

            {
                // The array produced by the call is assigned to EquippedItemsComponents, replacing
                // the model's array outright.
                ItemDataComponent[] t = model.EquippedItemsComponents;
                result += this.DeserializeMember(data, null, "EquippedItemsComponents", out t);
                model.EquippedItemsComponents = t;
            }

            {
                System.Collections.Generic.List<RewardComponent> t = model.PendingRewardsComponents;
                result += this.DeserializeMember(data, null, "PendingRewardsComponents", out t);
                model.PendingRewardsComponents = t;
            }

            {
                System.Collections.Generic.List<QuestMetaComponent> t = model.MetaQuestList;
                result += this.DeserializeMember(data, null, "MetaQuestList", out t);
                model.MetaQuestList = t;
            }

            {
                // RrItems maps string keys to ints and, like the other collections, is replaced as
                // a whole rather than merged.
                System.Collections.Generic.Dictionary<System.String,System.Int32> t = model.RrItems;
                result += this.DeserializeMember(data, null, "RrItems", out t);
                model.RrItems = t;
            }

            {
                System.String t = model.RRid;
                result += this.DeserializeMember(data, null, "RRid", out t);
                model.RRid = t;
            }

            {
                // FreeRewardTimestamp, SaveTimestapLocal and SaveTimestampOnline are three
                // separate DateTime keys, each handled by FullSerializer's own DateTime
                // conversion.
                System.DateTime t = model.FreeRewardTimestamp;
                result += this.DeserializeMember(data, null, "FreeRewardTimestamp", out t);
                model.FreeRewardTimestamp = t;
            }

            {
                System.DateTime t = model.SaveTimestapLocal;
                result += this.DeserializeMember(data, null, "SaveTimestapLocal", out t);
                model.SaveTimestapLocal = t;
            }

            {
                System.DateTime t = model.SaveTimestampOnline;
                result += this.DeserializeMember(data, null, "SaveTimestampOnline", out t);
                model.SaveTimestampOnline = t;
            }

            {
                // Each tutorial int is read under its own key, and any error from one is merged
                // into the total without skipping the others.
                System.Int32 t = model.tutorialChunk;
                result += this.DeserializeMember(data, null, "tutorialChunk", out t);
                model.tutorialChunk = t;
            }

            {
                System.Int32 t = model.tutorialStage;
                result += this.DeserializeMember(data, null, "tutorialStage", out t);
                model.tutorialStage = t;
            }

            {
                System.Int32 t = model.tutorialGUI;
                result += this.DeserializeMember(data, null, "tutorialGUI", out t);
                model.tutorialGUI = t;
            }

            {
                // achievements is read last, matching its place in DoSerialize; the returned
                // result carries any failure from all twenty-one reads.
                System.Collections.Generic.List<RRCOMAchievement> t = model.achievements;
                result += this.DeserializeMember(data, null, "achievements", out t);
                model.achievements = t;
            }

            return result;
        }

        /// <summary>
        /// DoDeserialize then overwrites each of the twenty-one fields on the object returned here.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new PlayerDataComponent();
        }
    }
}
