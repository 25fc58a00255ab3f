/// <summary>
/// Selects when an effect fires: on trigger enter, on trigger stay, on rub, or never.
/// </summary>
public enum EEffectTriggerEnum {
	OnTriggerEnter,
	OnTriggerStay,
	OnRub,
	Never
}
