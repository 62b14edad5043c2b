/*
 * Gives FullSerializer a fixed mapping for ChanceBag: DoSerialize writes totalTickets and the
 * items list under their own keys, DoDeserialize reads both keys back in the same order, and
 * CreateInstance makes the new ChanceBag they are written into.
 */
namespace FullSerializer.Speedup {
    public class ChanceBag_DirectConverter : fsDirectConverter<ChanceBag> {
        protected override fsResult DoSerialize(ChanceBag model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            result += this.SerializeMember(serialized, null, "totalTickets", model.totalTickets);
            result += this.SerializeMember(serialized, null, "items", model.items);

            return result;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ChanceBag model) {
            var result = fsResult.Success;
		
            {
                int t = model.totalTickets;
                result += this.DeserializeMember(data, null, "totalTickets", out t);
                model.totalTickets = t;
            }

            {
                System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<object, int>> t = model.items;
                // The whole list of object-to-int pairs is read as one member, so model.items
                // becomes whatever list the call yields rather than a merge with the old list.
                result += this.DeserializeMember(data, null, "items", out t);
                model.items = t;
            }

            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ChanceBag();
        }
    }
}
