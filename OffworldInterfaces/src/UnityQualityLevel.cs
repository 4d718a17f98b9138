/// <summary>
/// Quality levels low, medium and high, numbered 0 to 2.
/// </summary>
public enum UnityQualityLevel {
	LOW = 0,
	MEDIUM,
	HIGH
}
