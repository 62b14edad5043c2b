/*
 * Writes a ModifiedFacebookAccessToken to FullSerializer data as six named fields, covering the
 * token string, user id, permissions list, expiry and last refresh times and the longLived flag,
 * and reads them back into the new instance made by CreateInstance. Both directions use the same
 * key strings; the read side passes each value through a local t and assigns it to the model, and
 * all the member fsResults are combined into the one returned.
 */
namespace FullSerializer.Speedup {
    public class ModifiedFacebookAccessToken_DirectConverter : fsDirectConverter<ModifiedFacebookAccessToken> {
        protected override fsResult DoSerialize(ModifiedFacebookAccessToken model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            result += this.SerializeMember(serialized, null, "expirationTime", model.expirationTime);
            result += this.SerializeMember(serialized, null, "lastRefresh", model.lastRefresh);
            result += this.SerializeMember(serialized, null, "permissions", model.permissions);
            result += this.SerializeMember(serialized, null, "tokenString", model.tokenString);
            result += this.SerializeMember(serialized, null, "userId", model.userId);
            result += this.SerializeMember(serialized, null, "longLived", model.longLived);

            return result;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref ModifiedFacebookAccessToken model) {
            var result = fsResult.Success;
		
            {
                System.DateTime t = model.expirationTime;
                result += this.DeserializeMember(data, null, "expirationTime", out t);
                model.expirationTime = t;
            }

            {
                // lastRefresh is a nullable DateTime, so null is a legal stored state for it,
                // unlike expirationTime, which is a plain DateTime.
                System.Nullable<System.DateTime> t = model.lastRefresh;
                result += this.DeserializeMember(data, null, "lastRefresh", out t);
                model.lastRefresh = t;
            }

            {
                // permissions is read as a whole List of strings that replaces the model's list
                // rather than adding to it.
                System.Collections.Generic.List<System.String> t = model.permissions;
                result += this.DeserializeMember(data, null, "permissions", out t);
                model.permissions = t;
            }

            {
                System.String t = model.tokenString;
                result += this.DeserializeMember(data, null, "tokenString", out t);
                model.tokenString = t;
            }

            {
                System.String t = model.userId;
                result += this.DeserializeMember(data, null, "userId", out t);
                model.userId = t;
            }

            {
                System.Boolean t = model.longLived;
                result += this.DeserializeMember(data, null, "longLived", out t);
                model.longLived = t;
            }

            return result;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ModifiedFacebookAccessToken();
        }
    }
}
