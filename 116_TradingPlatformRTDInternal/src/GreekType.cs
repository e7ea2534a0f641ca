namespace TradingPlatform.RTD.Internal;

// The option values that a GreekTopic can show.
internal enum GreekType
{
    IV,
    Delta,
    Gamma,
    Theta,
    Vega,
    Rho
}
