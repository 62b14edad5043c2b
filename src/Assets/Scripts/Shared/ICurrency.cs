/// <summary>
/// Currency kinds, and the contract a priced item exposes for price text, quantity and kind.
/// </summary>
public enum CurrencyType {
	Free,
	Premium,
	Real
}
public interface ICurrency
{
    string GetFormattedPrice();

	CurrencyType CurrencyRewardType();

	int GetQuantity();
	CurrencyType GetCurrencyType();
}
