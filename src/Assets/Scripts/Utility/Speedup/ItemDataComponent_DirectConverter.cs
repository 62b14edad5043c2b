/*
 * Maps an ItemDataComponent to FullSerializer data under nine named keys and back. DoSerialize
 * adds each field in turn to the dictionary, and DoDeserialize reads the same keys, each in its
 * own block so every member can reuse the name t. CreateInstance builds the object the serializer
 * then passes to DoDeserialize by ref. Each member's fsResult is added into a running total, so a
 * failing member still lets the later ones be processed while the total reports the failure.
 */
namespace FullSerializer.Speedup {
    public class ItemDataComponent_DirectConverter : fsDirectConverter<ItemDataComponent> {
        protected override fsResult DoSerialize(ItemDataComponent model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            // The null argument names no override converter, so each value is handled by whatever
            // converter FullSerializer picks for its type.
            result += this.SerializeMember(serialized, null, "GameID", model.GameID);
            // The key strings are the stored names; renaming one, including "equippped", would
            // stop data written under the old name from matching on read.
            result += this.SerializeMember(serialized, null, "equippped", model.equippped);
            result += this.SerializeMember(serialized, null, "favorite", model.favorite);
            result += this.SerializeMember(serialized, null, "upgradeInProgress", model.upgradeInProgress);
            result += this.SerializeMember(serialized, null, "upgradeCompleteTime", model.upgradeCompleteTime);
            result += this.SerializeMember(serialized, null, "UpgradeLevel", model.UpgradeLevel);
            result += this.SerializeMember(serialized, null, "usedAdSpeedup", model.usedAdSpeedup);
            result += this.SerializeMember(serialized, null, "haveViewed", model.haveViewed);
            // itemEffects is a List of ItemEffectInfo, so each entry is serialized by
            // FullSerializer as an ItemEffectInfo in turn.
            result += this.SerializeMember(serialized, null, "itemEffects", model.itemEffects);

            return result;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ItemDataComponent model) {
            var result = fsResult.Success;
		
            {
                System.Int32 t = model.GameID;
                result += this.DeserializeMember(data, null, "GameID", out t);
                model.GameID = t;
            }

            {
                System.Boolean t = model.equippped;
                result += this.DeserializeMember(data, null, "equippped", out t);
                model.equippped = t;
            }

            {
                System.Boolean t = model.favorite;
                result += this.DeserializeMember(data, null, "favorite", out t);
                model.favorite = t;
            }

            {
                System.Boolean t = model.upgradeInProgress;
                result += this.DeserializeMember(data, null, "upgradeInProgress", out t);
                model.upgradeInProgress = t;
            }

            {
                // Each block copies the current field into t only to declare it; as an out
                // argument t is overwritten by the call before the field is set.
                System.DateTime t = model.upgradeCompleteTime;
                result += this.DeserializeMember(data, null, "upgradeCompleteTime", out t);
                model.upgradeCompleteTime = t;
            }

            {
                System.Int32 t = model.UpgradeLevel;
                result += this.DeserializeMember(data, null, "UpgradeLevel", out t);
                model.UpgradeLevel = t;
            }

            {
                System.Boolean t = model.usedAdSpeedup;
                result += this.DeserializeMember(data, null, "usedAdSpeedup", out t);
                model.usedAdSpeedup = t;
            }

            {
                System.Boolean t = model.haveViewed;
                result += this.DeserializeMember(data, null, "haveViewed", out t);
                model.haveViewed = t;
            }

            {
                System.Collections.Generic.List<ItemEffectInfo> t = model.itemEffects;
                result += this.DeserializeMember(data, null, "itemEffects", out t);
                model.itemEffects = t;
            }

            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ItemDataComponent();
        }
    }
}
