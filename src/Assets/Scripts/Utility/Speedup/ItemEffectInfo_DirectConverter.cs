/*
 * Serializes an ItemEffectInfo as two keys, the string ID and the float EffectPower, and rebuilds
 * it by filling the instance from CreateInstance using the same two keys.
 */
namespace FullSerializer.Speedup {
    public class ItemEffectInfo_DirectConverter : fsDirectConverter<ItemEffectInfo> {
        protected override fsResult DoSerialize(ItemEffectInfo model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            result += this.SerializeMember(serialized, null, "ID", model.ID);
            result += this.SerializeMember(serialized, null, "EffectPower", model.EffectPower);

            return result;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ItemEffectInfo model) {
            var result = fsResult.Success;
		
            {
                System.String t = model.ID;
                // The read order matches DoSerialize, but lookups are by key name, so the order of
                // entries in the dictionary does not matter for reading.
                result += this.DeserializeMember(data, null, "ID", out t);
                model.ID = t;
            }

            {
                System.Single t = model.EffectPower;
                // EffectPower comes back as System.Single, so a stored value is held at float
                // precision.
                result += this.DeserializeMember(data, null, "EffectPower", out t);
                model.EffectPower = t;
            }

            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ItemEffectInfo();
        }
    }
}
