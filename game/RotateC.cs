/// <summary>
/// Serializable enum of three options, Classic, Accelerometer and gyroscope, valued 0 to 2 in
/// order.
/// </summary>
[System.Serializable]
public enum RotateC {
    Classic, Accelerometer, gyroscope
}
