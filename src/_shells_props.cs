// TEMPORARY shells (property and data classes)
public class SecretKeeper { public class UINT {} public class FLOAT {} }
public class StageParam {}
[System.Serializable] public struct ThemeData {}
public static class RM_ConcertProperty { public enum ConcertRankListType {} }
