/// <summary>
/// Holds the module name "AUDITI" as a compile-time string constant.
/// </summary>
struct Defines {
    public const string ModuleName = "AUDITI";
}
