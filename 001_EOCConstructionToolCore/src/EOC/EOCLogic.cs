/*
 * Defines a record for one logic model whose constructor copies seven arguments straight into
 * settable properties, with no validation.
 */
namespace EOCConstructionTool.Core.EOC
{
    public class EOCLogic
    {
        public int Id { get; set; }
        public string EOCCode { get; set; }
        public string EOCName { get; set; }
        public string Period { get; set; }
        public string HDGCode { get; set; }
        public decimal Weight { get; set; }
        public decimal EOCBasisPoints { get; set; }
        /// <summary>
        /// The parameters tfgCode, tfgName and tfgBasisPoints fill EOCCode, EOCName and
        /// EOCBasisPoints, so argument order decides the mapping.
        /// </summary>
        public EOCLogic(int id, string tfgCode, string tfgName, string period, string hdgCode, decimal weight, decimal tfgBasisPoints)
        {
            Id = id;
            EOCCode = tfgCode;
            EOCName = tfgName;
            Period = period;
            HDGCode = hdgCode;
            Weight = weight;
            EOCBasisPoints = tfgBasisPoints;
        }
    }
}
