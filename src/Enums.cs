/// <summary>
/// Shared enums for callback outcome, success or failure, and gift bag kinds.
/// </summary>
public enum CallBackStatus { SUCCEED, FAILURE }
public enum GiftBagType { Golds, Diamonds, Other }
