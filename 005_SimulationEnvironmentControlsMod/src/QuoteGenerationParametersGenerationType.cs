namespace SimulationEnvironmentControls.Models
{
    /// <summary>
    /// Defines Tick Generation Type enum.
    /// </summary>
    public enum QuoteGenerationParametersGenerationType
    {
        /// <summary>
        /// Disabled generation type.
        /// </summary>
        Disabled,

        /// <summary>
        ///  Using General Settings generation type.
        /// </summary>
        UsingGeneralSettings,

        /// <summary>
        /// CustomSettings generation type.
        /// </summary>
        Custom,
    }
}
