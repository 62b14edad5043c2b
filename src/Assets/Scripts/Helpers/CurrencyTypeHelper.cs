/*
 * Maps each CurrencyType to a shared CurrencyObject holding its TmproID, exposed as an extension
 * method.
 */
using System.Collections.Generic;

public static class CurrencyTypeHelper
{
    /// <summary>
    /// There is one shared instance per type, so a change to its id is seen by every caller.
    /// </summary>
    private static Dictionary<CurrencyType, CurrencyObject> currencyInfo = new Dictionary<CurrencyType, CurrencyObject>
    {
        { CurrencyType.Free , new CurrencyObject()
            {
                id = TmproID.Coin,
            }
        },
        { CurrencyType.Premium , new CurrencyObject()
            {
                id = TmproID.Gem,
            }
        },
        { CurrencyType.Real , new CurrencyObject()
            {
                id = TmproID.None,
            }
        }
    };

    public static CurrencyObject GetCurrencyInfo(this CurrencyType currencyType)
    {
        // Throws KeyNotFoundException for any currency type not listed in the dictionary.
        return currencyInfo[currencyType];
    }

    public class CurrencyObject
    {
        public TmproID id;

        public string FormattedSpriteNumber
        {
            get
            {
                return id.InlineString();
            }
        }
    }
}
