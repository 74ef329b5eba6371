namespace Licensing.Resources;

/// <summary>The string table under the name the licensing code reads it by.</summary>
internal sealed class Messages : App.Data.StringTable { }
