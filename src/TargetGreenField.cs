/// <summary>
/// Nine field values, three each named easy, medium and hard, and a separate three-level complexity
/// scale.
/// </summary>
public enum TargetGreenField { Easy1, Easy2, Easy3, Med1, Med2, Med3, Hard1, Hard2, Hard3 }

public enum FieldComplexity { Easy, Medium, Hard }
