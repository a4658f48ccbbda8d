/// <summary>
/// Shared enumerations for list position, time display format, lock, reward and part kinds.
/// </summary>
public enum PositionInfo { First, Center, Last }

public enum TimeFormat { MinutesSeconds, HoursMinutesSeconds }

public enum TypeOfLock { Simple, Shop }

public enum TypeOfReward { Free, Video, Bonus }

public enum TypePart { Empty, Basic, Death }
