/// <summary>
/// Serializable enum of three members, X, Y and Z, valued 0, 1 and 2 in declared order.
/// </summary>
[System.Serializable]
public enum ConstraintAxis {
    X, Y, Z
}
