/*
 * Immutable snapshot of a plugin's linking color, active scopes and whether linking is being
 * applied right now, with a hand-written ToString in record style.
 */
namespace TradingPlatform.PresentationLayer.Plugins.Services.Linking;

/// <summary>
/// Structure to represent a linking state
/// </summary>
/// <param name="SelectedColor">Linking color</param>
/// <param name="SelectedScopes">Linking scopes</param>
/// <param name="IsApplyingNow">Whether the linking is being applied now</param>
public record struct LinkingState(LinkingColor? SelectedColor, LinkingScope[] SelectedScopes, bool IsApplyingNow)
{
    /// <inheritdoc/>
    public override readonly string ToString()
    {
        var builder = new System.Text.StringBuilder();
        builder.Append("LinkingStruct");
        builder.Append(" { ");
        // PrintMembers always returns true, so a space always comes before the closing brace.
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    private readonly bool PrintMembers(System.Text.StringBuilder builder)
    {
        builder.Append("SelectedColor");
        builder.Append(" = ");
        builder.Append(SelectedColor);
        builder.Append(", ");
        builder.Append("SelectedScopes");
        builder.Append(" = ");
        // Append(object) uses the array's own ToString, which gives its type name rather than the
        // scopes inside it.
        builder.Append(SelectedScopes);
        builder.Append(", ");
        builder.Append("IsApplyingNow");
        builder.Append(" = ");
        builder.Append(IsApplyingNow);
        return true;
    }
}
