/*
 * Groups the rules a module is built with by the rule interface each one implements, and runs
 * those groups in a fixed order when Beregn is called. Beregn does nothing unless the user
 * configuration's KjørejobbsekvensListe contains the module's sequence number. Otherwise it
 * narrows each group through the repository to the rules valid for the configured RegelsettDato.
 * It then runs the groups, logging each rule and the module's start, end and elapsed time. The
 * narrowed groups replace the fields, so later calls on the same instance start from the already
 * narrowed lists.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using SYLAVEL.Regler;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace SYLAVEL.Moduler
{
    public class Modul : IModul
    {
        /// <summary>
        /// Each rule list keeps the order set in the constructor: ascending SekvensNummer within
        /// its own interface group.
        /// </summary>
        private List<IRegelOpphold> _regler;
        private List<IRegelSærtjeneste> _særtjenesteRegler;
        private List<IRegelSærtjenesteHReseptOppgjørsdata> _særtjenesteHReseptOppgjørsdataRegler;
        private List<IRegelTjenesteForløp> _tjenesteForløpRegler;
        private List<IRegelTjenesteForløpKonstruksjon> _tjenesteForløpSeleksjonRegler;
        private readonly ILogger _logger;
        private readonly int _sekvensNummer;

        public string Navn { get; private set; }

        public int SekvensNummer { get { return _sekvensNummer; } }

        public Modul(string navn, int sekvensNummer, ILogger logger, IRegel[] regler)
        {
            // A rule that implements several of these interfaces lands in every matching list and
            // runs once per group. OrderBy is stable, so rules with equal SekvensNummer keep their
            // order from the array; for example, numbers 5, 2, 5 run as 2, then the first 5, then
            // the second 5.
            _regler = regler.Where(p => p is IRegelOpphold).OrderBy(p => p.SekvensNummer).Cast<IRegelOpphold>().ToList();
            _særtjenesteRegler = regler.Where(p => p is IRegelSærtjeneste).OrderBy(p => p.SekvensNummer).Cast<IRegelSærtjeneste>().ToList();
            _særtjenesteHReseptOppgjørsdataRegler = regler.Where(p => p is IRegelSærtjenesteHReseptOppgjørsdata).OrderBy(p => p.SekvensNummer).Cast<IRegelSærtjenesteHReseptOppgjørsdata>().ToList();
            _tjenesteForløpRegler = regler.Where(p => p is IRegelTjenesteForløp).OrderBy(p => p.SekvensNummer).Cast<IRegelTjenesteForløp>().ToList();
            _tjenesteForløpSeleksjonRegler = regler.Where(p => p is IRegelTjenesteForløpKonstruksjon).OrderBy(p => p.SekvensNummer).Cast<IRegelTjenesteForløpKonstruksjon>().ToList();
            _sekvensNummer = sekvensNummer;
            Navn = navn;
            _logger = logger;
        }

        public void Beregn(List<Episode> episoder, List<Opphold> oppholdsListe, List<Særtjeneste> særtjenester, List<HReseptOppgjørsdata> hReseptOppgjørsdataListe, List<Tjenesteforløp> tjenesteforløpListe, List<TjenesteforløpPasientKobling> totalListe, Konfigurasjon konfigurasjon, RegelGyldighetsperiodeRepository regelGyldighetsperiodeRepository)
        { 
            // Example: with sekvensNummer 3 and a run list of [1, 2], the method returns before
            // any filtering or logging.
            if (!konfigurasjon.Brukerkonfigurasjon.KjørejobbsekvensListe.Contains(_sekvensNummer))
            {
                return;
            }

            Stopwatch timeruret = Stopwatch.StartNew();
            string melding = $"Modul: {Navn} [{_sekvensNummer.ToString()}]";
            _logger.Info($"{melding}. Starttidspunkt: {DateTime.Now.ToString()}");

            // The filtered results overwrite the fields, so each call filters whatever the
            // previous call left behind.
            _regler = regelGyldighetsperiodeRepository.HentGyldigeReglerForRegelsettDato(_regler.ToList<IRegel>(), konfigurasjon.Brukerkonfigurasjon.Parametere.RegelsettDato).Cast<IRegelOpphold>().ToList();
            _særtjenesteRegler = regelGyldighetsperiodeRepository.HentGyldigeReglerForRegelsettDato(_særtjenesteRegler.ToList<IRegel>(), konfigurasjon.Brukerkonfigurasjon.Parametere.RegelsettDato).Cast<IRegelSærtjeneste>().ToList();
            _særtjenesteHReseptOppgjørsdataRegler = regelGyldighetsperiodeRepository.HentGyldigeReglerForRegelsettDato(_særtjenesteHReseptOppgjørsdataRegler.ToList<IRegel>(), konfigurasjon.Brukerkonfigurasjon.Parametere.RegelsettDato).Cast<IRegelSærtjenesteHReseptOppgjørsdata>().ToList();
            _tjenesteForløpRegler = regelGyldighetsperiodeRepository.HentGyldigeReglerForRegelsettDato(_tjenesteForløpRegler.ToList<IRegel>(), konfigurasjon.Brukerkonfigurasjon.Parametere.RegelsettDato).Cast<IRegelTjenesteForløp>().ToList();
            _tjenesteForløpSeleksjonRegler = regelGyldighetsperiodeRepository.HentGyldigeReglerForRegelsettDato(_tjenesteForløpSeleksjonRegler.ToList<IRegel>(), konfigurasjon.Brukerkonfigurasjon.Parametere.RegelsettDato).Cast<IRegelTjenesteForløpKonstruksjon>().ToList();

            // The groups always run in this sequence: opphold, HResept oppgjørsdata, særtjeneste,
            // tjenesteforløp, then konstruksjon. SekvensNummer only orders rules within a group,
            // never across groups.
            foreach (IRegelOpphold regel in _regler)
            {
                _logger.Info(regel);

                regel.Utfør(episoder, oppholdsListe, konfigurasjon, _logger);
            }

            // The HResept oppgjørsdata rules run before the særtjeneste rules, although their
            // field is declared after the særtjeneste field.
            _særtjenesteHReseptOppgjørsdataRegler.ForEach(regel =>
            {
                _logger.Info(regel);

                regel.Utfør(særtjenester, hReseptOppgjørsdataListe, konfigurasjon, _logger);
            });

            _særtjenesteRegler.ForEach(regel =>
            {
                _logger.Info(regel);

                regel.Utfør(episoder, særtjenester, oppholdsListe, konfigurasjon, _logger);
            });
            
            _tjenesteForløpRegler.ForEach(regel =>
            {
                _logger.Info(regel);

                regel.Utfør(episoder, oppholdsListe, særtjenester, tjenesteforløpListe, konfigurasjon, _logger);
            });

            // The konstruksjon rules run last and are the only group given totalListe.
            _tjenesteForløpSeleksjonRegler.ForEach(regel =>
            {
                _logger.Info(regel);

                regel.Utfør(episoder, oppholdsListe, særtjenester, tjenesteforløpListe, totalListe, konfigurasjon, _logger);
            });

            _logger.Info($"{melding}. Sluttidspunkt: {DateTime.Now.ToString()}");

            // The stopwatch runs from just after the run-list check, so the elapsed time includes
            // rule filtering and all logging.
            timeruret.Stop();
            _logger.Info($"{melding}. Tidsforbruk: {timeruret.Elapsed}");
        }

        /// <summary>
        /// Logs only the opphold and særtjeneste groups, in their current order.
        /// </summary>
        private void LoggRegler()
        {
            foreach (IRegelOpphold regel in _regler)
            {
                _logger.Info(regel);
            }

            foreach (IRegelSærtjeneste regel in _særtjenesteRegler)
            {
                _logger.Info(regel);
            }
        }
    }
}
