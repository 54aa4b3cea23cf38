public enum TRB {NONE};
