/*
 * Checks that EOCResolver, after loading definition data from EOCDefinitionData.json in the output
 * folder, splits events into episodes of care: events close to a main event join its episode, and
 * the rest fall into episodes numbered by year.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EOCConstructionTool;
using Xunit;

namespace SYLAVEL.Tests
{
    public class TjenesteforlopKonstruksjonTests
    {
        private static EventData Hendelse(long id, string kode, DateTime start)
        {
            // Each test event lasts one day from its start, ranks by its id and carries no extra
            // codes.
            return new EventData { EventId = id, EventMainCode = kode, EventStartDateTime = start, EventEndDateTime = start.AddDays(1), EventEvaluationRank = id, EventCodes = new List<EventCode>() };
        }

        [Fact]
        public void Hendelser_innenfor_vinduet_samles_i_forlopet_og_resten_i_aarsforlop()
        {
            var resolver = new EOCResolver();
            resolver.LoadDefinitionDataFromJsonFile(Path.Combine(AppContext.BaseDirectory, "Konfigurasjon", "EOCDefinitionData.json"));

            var resultat = resolver.Execute(new List<EventData>
            {
                Hendelse(1, "288B", new DateTime(2024, 3, 1)),
                Hendelse(2, "814P", new DateTime(2024, 4, 15)),
                Hendelse(3, "814P", new DateTime(2024, 12, 1)),
            });

            // Episodes are sorted by their first event id so the checks do not depend on the order
            // of the EOCList values.
            var forlop = resultat.EOCList.Values.OrderBy(e => e.EventIds.First()).ToList();
            Assert.Equal(2, forlop.Count);
            Assert.Equal(new long[] { 1, 2 }, forlop[0].EventIds);
            Assert.Equal("288B", forlop[0].EOCMainEventCode);
            // The December event is kept out of the March episode and lands in one whose unit
            // number is its year, 2024.
            Assert.Equal(new long[] { 3 }, forlop[1].EventIds);
            Assert.Equal(2024, forlop[1].EOCUnitNumber);
        }

        [Fact]
        public void En_hendelse_uten_sluttdato_havner_i_aarsforlopet_for_startaaret()
        {
            var resolver = new EOCResolver();
            resolver.LoadDefinitionDataFromJsonFile(Path.Combine(AppContext.BaseDirectory, "Konfigurasjon", "EOCDefinitionData.json"));
            var hendelse = Hendelse(1, "814P", new DateTime(2025, 2, 1));
            // With no end date the event still gets an episode, numbered by its start year, 2025.
            hendelse.EventEndDateTime = null;

            var resultat = resolver.Execute(new List<EventData> { hendelse });

            Assert.Equal(2025, Assert.Single(resultat.EOCList.Values).EOCUnitNumber);
        }
    }
}
