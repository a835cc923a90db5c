/// <summary>
/// Three states of notification permission: undetermined, granted or refused.
/// </summary>
public enum OSNotificationPermission { NotDetermined, Authorized, Denied }
