namespace BacktestOptimizePanel
{
    using System;
    using System.Collections.Generic;
    using TradingPlatform.BusinessLayer;

    /// <summary>
    /// Represents the metadata of the <see cref="ParticleSwarmOptimizationAlgorithm"/> optimization algorithm.
    /// </summary>
    public sealed class ParticleSwarmOptimizationAlgorithmMetadata : OptimizationAlgorithmMetadata
    {
        /// <summary>
        /// The inertia weight.
        /// </summary>  
        private double omegaValue;

        /// <summary>
        /// The weight applied to the Global Best value.
        /// </summary>
        private double phiGValue;

        /// <summary>
        /// The weight applied to the Personal Best value.
        /// </summary>
        private double phiPValue;

        /// <summary>
        /// The number of particles.
        /// </summary>
        private int numParticlesValue;

        /// <summary>
        /// The number of iterations.
        /// </summary>
        private int numOfIterationsValue;

        /// <summary>
        /// Gets the name of an optimization algorithm.
        /// </summary>
        public override string Name => a.ai.쓢쒒();

        /// <summary>
        /// Gets or sets the <see cref="ParticleSwarmOptimizationAlgorithmMetadata.omega"/> setting value.
        /// </summary>
        public double omega
        {
            get => this.omegaValue;
            private set => this.omegaValue = value;
        }

        /// <summary>
        /// Gets or sets the <see cref="ParticleSwarmOptimizationAlgorithmMetadata.phi_G"/> setting value.
        /// </summary>
        public double phi_G
        {
            get => this.phiGValue;
            private set => this.phiGValue = value;
        }

        /// <summary>
        /// Gets or sets the <see cref="ParticleSwarmOptimizationAlgorithmMetadata.phi_P"/> setting value.
        /// </summary>
        public double phi_P
        {
            get => this.phiPValue;
            private set => this.phiPValue = value;
        }

        /// <summary>
        /// Gets or sets the <see cref="ParticleSwarmOptimizationAlgorithmMetadata.numParticles"/> setting value.
        /// </summary>
        public int numParticles
        {
            get => this.numParticlesValue;
            private set => this.numParticlesValue = value;
        }

        /// <summary>
        /// Gets or sets the <see cref="ParticleSwarmOptimizationAlgorithmMetadata.numOfIterations"/> setting value.
        /// </summary>
        public int numOfIterations
        {
            get => this.numOfIterationsValue;
            private set => this.numOfIterationsValue = value;
        }

        /// <summary>
        /// Gets a list of settings used within an optimization algorithm.
        /// </summary>
        public override IList<SettingItem> Settings
        {
            get
            {
                var settings = new List<SettingItem>();

                // The three weights take five decimal places with a step of 0.00001, which keeps
                // values such as 1.49445 exact in the editor.
                settings.Add(new SettingItemDouble(a.ai.쓢쓕(), this.omega) { Increment = 0.00001D, DecimalPlaces = 5 });
                settings.Add(new SettingItemDouble(a.ai.쓢쒞(), this.phi_G) { Increment = 0.00001D, DecimalPlaces = 5 });
                settings.Add(new SettingItemDouble(a.ai.쓢쓋(), this.phi_P) { Increment = 0.00001D, DecimalPlaces = 5 });
                // The counts are plain integer settings with no bounds, so zero or negative counts
                // pass through unchecked.
                settings.Add(new SettingItemInteger(a.ai.쓀쒵(), this.numParticles));
                settings.Add(new SettingItemInteger(a.ai.쓀쓢(), this.numOfIterations));

                return settings;
            }

            set
            {
                // Matching is by name; unknown names are ignored and missing names keep the
                // current value.
                foreach (var setting in value)
                {
                    var name = setting.Name;

                    if (name == a.ai.쓢쓕()) {
                        // The casts assume the editor kept the value type of each item; a
                        // different boxed type throws InvalidCastException.
                        this.omega = (double)setting.Value;
                        continue;
                    }

                    if (name == a.ai.쓢쒞()) {
                        this.phi_G = (double)setting.Value;
                        continue;
                    }

                    if (name == a.ai.쓢쓋()) {
                        this.phi_P = (double)setting.Value;
                        continue;
                    }

                    if (name == a.ai.쓀쒵()) {
                        this.numParticles = (int)setting.Value;
                        continue;
                    }

                    // The last branch needs no continue because nothing follows it in the loop.
                    if (name == a.ai.쓀쓢()) {
                        this.numOfIterations = (int)setting.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ParticleSwarmOptimizationAlgorithmMetadata"/>.
        /// </summary>
        public ParticleSwarmOptimizationAlgorithmMetadata()
        {
            // Defaults apply only to this constructor; the particle and iteration counts stay at
            // zero until set.
            this.omega = 0.729;
            // The global and personal weights start equal, so neither pull dominates by default.
            this.phi_G = 1.49445;
            this.phi_P = 1.49445;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="ParticleSwarmOptimizationAlgorithmMetadata"/>.
        /// </summary>
        /// <param name="algorithmMetadata"> The given <see cref="ParticleSwarmOptimizationAlgorithmMetadata"/>. </param>
        public ParticleSwarmOptimizationAlgorithmMetadata(ParticleSwarmOptimizationAlgorithmMetadata algorithmMetadata)
            : base(algorithmMetadata)
        {
        }

        /// <summary>
        /// Links this metadata to the algorithm type it describes.
        /// </summary>
        internal override Type GetAlgorithmType() => typeof(ParticleSwarmOptimizationAlgorithm);
    }
}
