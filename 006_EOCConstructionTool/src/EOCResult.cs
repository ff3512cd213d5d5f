/*
 * Plain dictionaries of the EOCs and event links produced by one Execute call.
 */
using System.Collections.Generic;

namespace EOCConstructionTool
{
    public class EOCResult
    {
        public Dictionary<long, EOC> EOCList { get; set; }

        public Dictionary<long, EOCAndEventCombination> EOCAndEventCombinationList { get; set; }
    }
}
