namespace SimulationEnvironmentControls.Models
{
    /// <summary>
    /// Validation interface for parameters.
    /// </summary>
    public interface IValidtaeParametrs
    {
        /// <summary>
        /// Validation method.
        /// </summary>
        /// <param name="error"> Output error message. </param>
        /// <returns> Result of validation. </returns>
        public bool IsValidParameters(out string error);
    }
}
