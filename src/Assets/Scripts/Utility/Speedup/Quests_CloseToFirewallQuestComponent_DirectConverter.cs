/*
 * Serializes a Quests.CloseToFirewallQuestComponent as two keyed entries, CurrentValue as a float
 * and Condition as an int, and restores them the same way. Results from each member are summed
 * into one fsResult, so a failure on one member does not skip the other. CreateInstance supplies
 * the object that DoDeserialize fills.
 */
namespace FullSerializer.Speedup {
    public class Quests_CloseToFirewallQuestComponent_DirectConverter : fsDirectConverter<Quests.CloseToFirewallQuestComponent> {
        protected override fsResult DoSerialize(Quests.CloseToFirewallQuestComponent model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            result += this.SerializeMember(serialized, null, "CurrentValue", model.CurrentValue);
            result += this.SerializeMember(serialized, null, "Condition", model.Condition);

            return result;
        }

        /// <summary>
        /// The model arrives by ref, already built by CreateInstance. Each block below copies one
        /// stored value into it, and the two blocks do not depend on each other's order.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref Quests.CloseToFirewallQuestComponent model) {
            var result = fsResult.Success;
		
            {
                System.Single t = model.CurrentValue;
                result += this.DeserializeMember(data, null, "CurrentValue", out t);
                model.CurrentValue = t;
            }

            {
                System.Int32 t = model.Condition;
                // Condition is read as Int32 and assigned through out, then written to the model.
                // This runs whatever the CurrentValue step returned, since its result is only
                // accumulated.
                result += this.DeserializeMember(data, null, "Condition", out t);
                model.Condition = t;
            }

            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            return new Quests.CloseToFirewallQuestComponent();
        }
    }
}
