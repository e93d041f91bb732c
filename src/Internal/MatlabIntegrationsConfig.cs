using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.InstallationManager.API.Internal
{
    /// <summary>
    /// The <see cref="MatlabIntegrationConfig"/> instances of a configuration.
    /// </summary>
    public class MatlabIntegrationsConfig : IEnumerable<MatlabIntegrationConfig>
    {
        /// <summary>
        /// The integrations are read live from the configuration's inner list, which its
        /// PropertyChanged handler keeps in step.
        /// </summary>
        private readonly Configuration configuration;

        internal MatlabIntegrationsConfig(Configuration configuration)
        {
            this.configuration = configuration;
        }

        /// <summary>
        /// The number of MATLAB integrations.
        /// </summary>
        public int Count
        {
            get
            {
                return this.configuration.InnerMatlabIntegrations.Count;
            }
        }

        /// <summary>
        /// Returns an enumerator over the MATLAB integrations.
        /// </summary>
        /// <returns>The enumerator.</returns>
        public IEnumerator<MatlabIntegrationConfig> GetEnumerator()
        {
            return this.configuration.InnerMatlabIntegrations.Cast<MatlabIntegrationConfig>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
