/// <summary>
/// Serializable enum of four members, Health, Bullet, Clip and Init, valued 0 through 3 in order.
/// </summary>
[System.Serializable]
public enum GUIComponent {
    Health, Bullet, Clip, Init
}
