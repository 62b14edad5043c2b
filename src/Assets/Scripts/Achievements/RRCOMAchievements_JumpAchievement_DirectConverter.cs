/*
 * Reads and writes a JumpAchievement for FullSerializer as a single "Progress" integer, with
 * CreateInstance making the new object that DoDeserialize fills in.
 */
namespace FullSerializer.Speedup {
    public class RRCOMAchievements_JumpAchievement_DirectConverter : fsDirectConverter<RRCOMAchievements.JumpAchievement> {
        protected override fsResult DoSerialize(RRCOMAchievements.JumpAchievement model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            result += this.SerializeMember(serialized, null, "Progress", model.Progress);

            return result;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref RRCOMAchievements.JumpAchievement model) {
            var result = fsResult.Success;
		
            {
                System.Int32 t = model.Progress;
                // Because t is passed as out, the call must assign it, so the value copied from
                // model just above never reaches it; whatever the call assigns replaces Progress.
                result += this.DeserializeMember(data, null, "Progress", out t);
                model.Progress = t;
            }

            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            return new RRCOMAchievements.JumpAchievement();
        }
    }
}
