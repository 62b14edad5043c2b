/*
 * Maps a QuestMetaComponent to FullSerializer data as one nested questComponent member and back,
 * with CreateInstance giving the object that DoDeserialize fills.
 */
namespace FullSerializer.Speedup {
    public class QuestMetaComponent_DirectConverter : fsDirectConverter<QuestMetaComponent> {
        protected override fsResult DoSerialize(QuestMetaComponent model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            result += this.SerializeMember(serialized, null, "questComponent", model.questComponent);

            return result;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref QuestMetaComponent model) {
            var result = fsResult.Success;
		
            {
                QuestComponent t = model.questComponent;
                // The whole QuestComponent is handed to the serializer as one value, so its fields
                // are handled by the converter that applies to that type, and the result is
                // assigned back to model.questComponent.
                result += this.DeserializeMember(data, null, "questComponent", out t);
                model.questComponent = t;
            }

            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            return new QuestMetaComponent();
        }
    }
}
