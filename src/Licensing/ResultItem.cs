/*
 * Holds one displayed result row as strings: key, level, title, value and text, each defaulting to
 * a resource message.
 */
namespace Licensing;

/// One row of the result display.
public sealed class ResultItem
{
    public string Key { get; set; } = Resources.Messages.By();
    public string Level { get; set; } = Resources.Messages.Dm();
    public string Title { get; set; } = Resources.Messages.By();
    public string Value { get; set; } = Resources.Messages.By();
    public string Text { get; set; } = Resources.Messages.By();
}
