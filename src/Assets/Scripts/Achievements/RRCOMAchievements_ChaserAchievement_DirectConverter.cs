/*
 * Converts a ChaserAchievement to and from FullSerializer data by hand, storing only its Progress
 * value under the key "Progress"; CreateInstance supplies the new object that DoDeserialize then
 * fills.
 */
namespace FullSerializer.Speedup {
    public class RRCOMAchievements_ChaserAchievement_DirectConverter : fsDirectConverter<RRCOMAchievements.ChaserAchievement> {
        protected override fsResult DoSerialize(RRCOMAchievements.ChaserAchievement model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            // The key string, not the property name, is what gets stored, so it must match the key
            // read back in DoDeserialize.
            result += this.SerializeMember(serialized, null, "Progress", model.Progress);

            return result;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref RRCOMAchievements.ChaserAchievement model) {
            var result = fsResult.Success;
		
            {
                System.Int32 t = model.Progress;
                result += this.DeserializeMember(data, null, "Progress", out t);
                model.Progress = t;
            }

            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            return new RRCOMAchievements.ChaserAchievement();
        }
    }
}
