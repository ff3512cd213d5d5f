/*
 * Builds the dependency-injection setup for a rule engine in a Unity container. Each rule class is
 * registered as an IRegel under a string key, with either one fixed constructor value or none.
 * Each module is then registered as a Modul under a key such as "Modul 1". A module gets a display
 * string, a number, the default ILogger and an array of rules looked up by those same keys.
 * Nothing is built here: Unity resolves the named rules only when a module is resolved, so every
 * key a module lists must be registered by that point. A mistyped key fails when that module is
 * resolved, not when this method runs.
 */
using Bootstrap.Unity;
using Unity;
using Unity.Injection;
using SYLAVEL.Logg;
using SYLAVEL.Moduler;
using SYLAVEL.Regler;

namespace SYLAVEL
{
    /// <summary>
    /// Has no fields and no state of its own; all of its work happens in Register. Register is
    /// virtual, so a subclass can call the base method and then re-register single keys. In Unity,
    /// a later RegisterType with the same type and name replaces the earlier mapping, so a subclass
    /// can swap one rule or one module without copying this whole list.
    /// </summary>
    public class SYLAVELUnityRegistrator : IUnityRegistration, INPKUnityRegistrator
    {
        /// <summary>
        /// Only adds mappings to the container it is given; it resolves nothing and returns
        /// nothing. Calling it twice on one container registers the same type and name pairs again,
        /// and Unity keeps the latest mapping for each pair. None of the calls passes a lifetime
        /// manager, so Unity's default transient lifetime applies. Each resolve of a module, or of
        /// KjørejobbDirigent, therefore builds new rule, logger and module instances.
        /// </summary>
        public virtual void Register(IUnityContainer container)
        {
            // This is the unnamed default mapping for ILogger. Every module asks for a logger
            // through ResolvedParameter<ILogger>() with no name, so this line decides what they
            // all get, and swapping the logger needs only this change. No constructor is pinned,
            // so Unity uses its own constructor selection for Logger and resolves that
            // constructor's parameters from the container.
            container.RegisterType<ILogger, Logger>();

            // From here on, each rule is a named IRegel mapping whose key is the string argument.
            // The module arrays below look up that key, not the class name. Renaming a class
            // leaves its key unchanged, while renaming a key means editing every array that uses
            // it. An empty InjectionConstructor pins the parameterless constructor, so Unity
            // injects nothing into the rule even if the class has other constructors. This rule is
            // the first element of the Modul 1 array.
            container.RegisterType<IRegel, EpisodeErPasientBosattINorge>("EpisodeErPasientBosattINorge", new InjectionConstructor());
            // Listed second in Modul 1. The stay-level OppholdDRGGrupperingAlder is a separate
            // class with its own key and goes into Modul 5. The episode and stay versions can
            // therefore be replaced independently.
            container.RegisterType<IRegel, EpisodeDRGGrupperingAlder>("EpisodeDRGGrupperingAlder", new InjectionConstructor());
            // Listed in Modul 1. Its _2020 variant, registered further down with the value 20,
            // goes into the same array. Both classes are built every time that module is resolved.
            container.RegisterType<IRegel, EpisodeErLaboratorietjeneste>("EpisodeErLaboratorietjeneste", new InjectionConstructor());
            // Like every rule given an empty InjectionConstructor, it cannot receive services from
            // the container. Giving it a dependency means changing this line to pass or resolve
            // that argument.
            container.RegisterType<IRegel, EpisodeLOSDagerOgDøgnskiller>("EpisodeLOSDagerOgDøgnskiller", new InjectionConstructor());
            // This is the unsuffixed episode duration rule. The _2018 and _2020 variants are
            // registered later, and all three sit in the Modul 1 array. This method does not
            // choose between them; it supplies all three.
            container.RegisterType<IRegel, EpisodeDRGGrupperingVarighet>("EpisodeDRGGrupperingVarighet", new InjectionConstructor());
            container.RegisterType<IRegel, EpisodeDRGGrupperingAvslutningsmåte>("EpisodeDRGGrupperingAvslutningsmåte", new InjectionConstructor());
            // This is the first rule that takes a value. InjectionConstructor(999) makes Unity use
            // a constructor whose single parameter accepts an int and pass it 999. The class must
            // have such a constructor or Unity cannot build it. The same 999 also goes to
            // OppholdDRGBeregning, EpisodeDRGGruppering, OppholdDRGGruppering and both
            // OppholdISFPoeng rules, so nothing here requires these values to be unique. This rule
            // heads the Modul 2 array.
            container.RegisterType<IRegel, EpisodeDRGBeregning>("EpisodeDRGBeregning", new InjectionConstructor(999));
            // This rule heads the Modul 6 array, just as EpisodeDRGBeregning heads Modul 2, and
            // both are built with the same value.
            container.RegisterType<IRegel, OppholdDRGBeregning>("OppholdDRGBeregning", new InjectionConstructor(999));
            // This rule heads the Modul 4 array. Small values recur across unrelated rules:
            // Episodespesialisering, OppholdFørsteUtskrivningsklartidspunkt and
            // OppholdPoengtilleggPrimærRehabilitering also receive 1. A value alone therefore does
            // not tell which module a rule belongs to.
            container.RegisterType<IRegel, Oppholdskonstruksjon>("Oppholdskonstruksjon", new InjectionConstructor(1));
            // Listed second in Modul 7, after OppholdDRGBasispoeng, which takes no value. This
            // rule receives 990, while OppholdISFPoeng in the same module receives 999.
            container.RegisterType<IRegel, OppholdPoengberegning>("OppholdPoengberegning", new InjectionConstructor(990));
            container.RegisterType<IRegel, EpisodeLOS24Timersperioder>("EpisodeLOS24Timersperioder", new InjectionConstructor());
            // This is the base of a family whose _2017 and _2018 variants are also parameterless,
            // and all three are resolved into the Modul 1 array. OppholdErSærfinansiert is a
            // different class under its own key and is listed in Modul 5.
            container.RegisterType<IRegel, EpisodeErSærfinansiert>("EpisodeErSærfinansiert", new InjectionConstructor());
            // The Modul 5 array starts with this rule even though its registration sits in the
            // middle of this list. A rule's position in an array comes only from the module's
            // list, never from the order of these RegisterType calls.
            container.RegisterType<IRegel, OppholdPasient>("OppholdPasient", new InjectionConstructor());
            // Modul 3 consists of this rule and its _2021, _2023 and _2024 variants, four entries
            // in all. None of them takes a constructor value.
            container.RegisterType<IRegel, Episodeseleksjon>("Episodeseleksjon", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdDRGGrupperingAlder>("OppholdDRGGrupperingAlder", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdDRGGrupperingAvslutningsmåte>("OppholdDRGGrupperingAvslutningsmåte", new InjectionConstructor());
            // Registered after most other episode rules but listed fifth in Modul 1, between the
            // LOS rule and the duration rule. Only the module's list decides that position.
            container.RegisterType<IRegel, Episodespesialisering>("Episodespesialisering", new InjectionConstructor(1));
            // Built with 3, as are its _2018 and _2020 variants, and all three go into Modul 5.
            // The episode-level duration rules, by contrast, all use the parameterless
            // constructor.
            container.RegisterType<IRegel, OppholdDRGGrupperingVarighet>("OppholdDRGGrupperingVarighet", new InjectionConstructor(3));
            container.RegisterType<IRegel, OppholdBostedskommune>("OppholdBostedskommune", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdDRGBasispoeng>("OppholdDRGBasispoeng", new InjectionConstructor());
            // Gets 100, and OppholdErHovedtilstand gets 101. Both sit in Modul 5 together with
            // OppholdProsedyrer, which takes no value.
            container.RegisterType<IRegel, OppholdTilstander>("OppholdTilstander", new InjectionConstructor(100));
            container.RegisterType<IRegel, OppholdProsedyrer>("OppholdProsedyrer", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdErHovedtilstand>("OppholdErHovedtilstand", new InjectionConstructor(101));
            // Listed in Modul 5 rather than in the Modul 7 group of point rules, even though the
            // name mentions Poengberegning. Moving it means moving its key between the two arrays.
            container.RegisterType<IRegel, OppholdVarighetForPoengberegning>("OppholdVarighetForPoengberegning", new InjectionConstructor(2));
            // Gets 1, while OppholdPoengtilleggLangLiggetid gets 3 and
            // OppholdPoengtilleggRehabiliteringSekundær gets 2. In Modul 7 the three are listed as
            // primary, long stay, secondary. The array order and the numbers passed here therefore
            // do not follow each other, and changing one does not change the other.
            container.RegisterType<IRegel, OppholdPoengtilleggPrimærRehabilitering>("OppholdPoengtilleggPrimærRehabilitering", new InjectionConstructor(1));
            // Gets 2, and EpisodeErHovedtilstand_2024 also gets 2. Both are listed in Modul 1,
            // while the stay-level OppholdErHovedtilstand gets 101 and is listed in Modul 5.
            container.RegisterType<IRegel, EpisodeErHovedtilstand>("EpisodeErHovedtilstand", new InjectionConstructor(2));
            container.RegisterType<IRegel, OppholdPoengtilleggLangLiggetid>("OppholdPoengtilleggLangLiggetid", new InjectionConstructor(3));
            container.RegisterType<IRegel, OppholdPoengtilleggRehabiliteringSekundær>("OppholdPoengtilleggRehabiliteringSekundær", new InjectionConstructor(2));
            container.RegisterType<IRegel, OppholdPoengtilleggOrgandonasjon>("OppholdPoengtilleggOrgandonasjon", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdPoengtilleggPalliativBehandling>("OppholdPoengtilleggPalliativBehandling", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdPoengtilleggGrupperettetPasientopplæring>("OppholdPoengtilleggGrupperettetPasientopplæring", new InjectionConstructor());
            // Gets 5, as does the _2019 variant, while the _2021 and _2023 variants get 3. All
            // four are in the Modul 1 array. The stay-level
            // OppholdErPsykiskHelsevernEllerRusmiddelavhengig gets 104 and is listed in Modul 5.
            container.RegisterType<IRegel, EpisodeErPsykiskHelsevernEllerRusmiddelavhengig>("EpisodeErPsykiskHelsevernEllerRusmiddelavhengig", new InjectionConstructor(5));
            container.RegisterType<IRegel, OppholdPoengfradragRituellOmskjæring>("OppholdPoengfradragRituellOmskjæring", new InjectionConstructor());
            // Listed second in Modul 4. The _2018 variant is built with the same 50 and sits in
            // the same array.
            container.RegisterType<IRegel, OppholdErEpisodeGyldigForOppholdsbeskrivelse>("OppholdErEpisodeGyldigForOppholdsbeskrivelse", new InjectionConstructor(50));
            // Each telemedicine variant is built with 5: the base, _2017, _2019, _2020 and _2021.
            // All five are listed in Modul 1.
            container.RegisterType<IRegel, EpisodeErGyldigTelemedisinskHelsehjelp>("EpisodeErGyldigTelemedisinskHelsehjelp", new InjectionConstructor(5));
            // Gets 6, and the _2021 variant also gets 6. Both are listed in Modul 1 right after
            // the telemedicine rules of the same year group.
            container.RegisterType<IRegel, EpisodeErIndirekteHelsehjelp>("EpisodeErIndirekteHelsehjelp", new InjectionConstructor(6));
            container.RegisterType<IRegel, EpisodeInneholderHjemmebasertPeriotonealdialyse>("EpisodeInneholderHjemmebasertPeriotonealdialyse", new InjectionConstructor());
            container.RegisterType<IRegel, EpisodeInneholderPasientadministrertLegemiddelbehandling>("EpisodeInneholderPasientadministrertLegemiddelbehandling", new InjectionConstructor());
            // Listed third in Modul 4, after the validity rule and before the same-day
            // reconstruction rules.
            container.RegisterType<IRegel, OppholdFørsteOgSisteTellendeEpisode>("OppholdFørsteOgSisteTellendeEpisode", new InjectionConstructor());
            // Gets 4, and OppholdTakst below gets 5. Both belong to the Modul 5 array, where they
            // are listed next to each other.
            container.RegisterType<IRegel, OppholdHelseperson>("OppholdHelseperson", new InjectionConstructor(4));
            container.RegisterType<IRegel, OppholdTakst>("OppholdTakst", new InjectionConstructor(5));
            container.RegisterType<IRegel, OppholdPoengfradragAssistertInseminasjon>("OppholdPoengfradragAssistertInseminasjon", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdPoengfradragSteriliseringSomHovedtilstand>("OppholdPoengfradragSteriliseringSomHovedtilstand", new InjectionConstructor());
            // Every OppholdErGyldig…ForISF rule registered in this method uses the parameterless
            // constructor, and each one is listed in Modul 7 alongside the point rules. That
            // includes the year variants for bosted, helseperson, tjenesteområde and enhet.
            container.RegisterType<IRegel, OppholdErGyldigBostedForISF>("OppholdErGyldigBostedForISF", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdErGyldigHelsepersonOgDRGForISF>("OppholdErGyldigHelsepersonOgDRGForISF", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdErGyldigOppholdsavslutningForISF>("OppholdErGyldigOppholdsavslutningForISF", new InjectionConstructor());
            // Listed in Modul 5, between OppholdTakst and OppholdErSærfinansiert.
            container.RegisterType<IRegel, OppholdTilSted>("OppholdTilSted", new InjectionConstructor());
            // Modul 7 holds both this rule and OppholdISFPoeng_2018, each built with 999.
            container.RegisterType<IRegel, OppholdISFPoeng>("OppholdISFPoeng", new InjectionConstructor(999));
            // Listed in Modul 1. The stay-level OppholdFørsteUtskrivningsklartidspunkt is built
            // with 1 and goes into Modul 5.
            container.RegisterType<IRegel, EpisodeFørsteUtskrivningsklartidspunkt>("EpisodeFørsteUtskrivningsklartidspunkt", new InjectionConstructor());
            // The Opphold rules built with values from 100 to 107 all go into Modul 5: Tilstander
            // 100, ErHovedtilstand 101, Hovedepisode 102, this one 103, ErPsykisk 104,
            // Laboratorietjeneste 105, Rapporteringsenhet 106 and Omsorgsnivå 107.
            // TildelingAvDebitoregenskap and ErKnyttetTilAvdeling reuse 104 and 107.
            // EpisodeErDødVedAnkomst also gets 107 but goes into Modul 1.
            container.RegisterType<IRegel, OppholdErSærfinansiert>("OppholdErSærfinansiert", new InjectionConstructor(103));
            container.RegisterType<IRegel, OppholdFørsteUtskrivningsklartidspunkt>("OppholdFørsteUtskrivningsklartidspunkt", new InjectionConstructor(1));
            container.RegisterType<IRegel, OppholdErPsykiskHelsevernEllerRusmiddelavhengig>("OppholdErPsykiskHelsevernEllerRusmiddelavhengig", new InjectionConstructor(104));
            // Listed in Modul 5. OppholdPoengtilleggMultipleLegekonsultasjoner, registered next,
            // goes into Modul 7 instead.
            container.RegisterType<IRegel, OppholdUnikLegekontaktDRGKode>("OppholdUnikLegekontaktDRGKode", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdPoengtilleggMultipleLegekonsultasjoner>("OppholdPoengtilleggMultipleLegekonsultasjoner", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdErGyldigTjenesteområdeForISF>("OppholdErGyldigTjenesteområdeForISF", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdErLaboratorietjeneste>("OppholdErLaboratorietjeneste", new InjectionConstructor(105));
            container.RegisterType<IRegel, OppholdErGyldigFinansieringsmåteForISF>("OppholdErGyldigFinansieringsmåteForISF", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdRapporteringsenhet>("OppholdRapporteringsenhet", new InjectionConstructor(106));
            container.RegisterType<IRegel, OppholdErGyldigEnhetOgDRGForISF>("OppholdErGyldigEnhetOgDRGForISF", new InjectionConstructor());
            // Both this rule and its _2019 variant use the parameterless constructor, and both are
            // listed in Modul 7.
            container.RegisterType<IRegel, OppholdPoengtilleggBrannskadebehandlingHaukeland>("OppholdPoengtilleggBrannskadebehandlingHaukeland", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdHovedepisode>("OppholdHovedepisode", new InjectionConstructor(102));
            // Listed in Modul 1 together with its _2023 variant, and neither takes a value.
            container.RegisterType<IRegel, EpisodeErUtførtAvISFGodkjentAvdeling>("EpisodeErUtførtAvISFGodkjentAvdeling", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdPoengtilleggMedikamentellKreftbehandling>("OppholdPoengtilleggMedikamentellKreftbehandling", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdOmsorgsnivå>("OppholdOmsorgsnivå", new InjectionConstructor(107));
            // Shares 107 with OppholdOmsorgsnivå and
            // OppholdErKnyttetTilAvdelingGodkjentForISFRefusjon, but this rule is resolved in
            // Modul 1 while those two are resolved in Modul 5.
            container.RegisterType<IRegel, EpisodeErDødVedAnkomst>("EpisodeErDødVedAnkomst", new InjectionConstructor(107));
            // The stay reconstruction rules in Modul 4 take these values: 10 here and 13 for the
            // same-day contacts rule. Of the 2021 versions, the full split keeps 10, the partial
            // split gets 11 and the same-day contacts rule keeps 13.
            container.RegisterType<IRegel, OppholdsRekonstruksjonVedEndagsoppholdMedEpisoderIBestemteDRGer>("OppholdsRekonstruksjonVedEndagsoppholdMedEpisoderIBestemteDRGer", new InjectionConstructor(10));
            container.RegisterType<IRegel, OppholdsRekonstruksjonAvOppholdMedFlereKontakterSammeDagMedVisseTyperHelsepersonell>("OppholdsRekonstruksjonAvOppholdMedFlereKontakterSammeDagMedVisseTyperHelsepersonell", new InjectionConstructor(13));
            container.RegisterType<IRegel, OppholdErKnyttetTilAvdelingGodkjentForISFRefusjon>("OppholdErKnyttetTilAvdelingGodkjentForISFRefusjon", new InjectionConstructor(107));
            container.RegisterType<IRegel, OppholdTildelingAvDebitoregenskap>("OppholdTildelingAvDebitoregenskap", new InjectionConstructor(104));
            // Listed in Modul 1 together with its _2017 and _2025 variants. All three use the
            // parameterless constructor.
            container.RegisterType<IRegel, EpisodeErIkkeReellPasientkontakt>("EpisodeErIkkeReellPasientkontakt", new InjectionConstructor());
            // The two episode input-order rules go into Modul 2, right after EpisodeDRGBeregning,
            // and their stay counterparts go into Modul 6 in the same position.
            container.RegisterType<IRegel, EpisodeDRGGrupperingRekkefølgeDiagnosekoderInputstringen>("EpisodeDRGGrupperingRekkefølgeDiagnosekoderInputstringen", new InjectionConstructor());
            container.RegisterType<IRegel, EpisodeDRGGrupperingRekkefølgeProsedyrekoderInputstringen>("EpisodeDRGGrupperingRekkefølgeProsedyrekoderInputstringen", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdDRGGrupperingRekkefølgeDiagnosekoderInputstringen>("OppholdDRGGrupperingRekkefølgeDiagnosekoderInputstringen", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdDRGGrupperingRekkefølgeProsedyrekoderInputstringen>("OppholdDRGGrupperingRekkefølgeProsedyrekoderInputstringen", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdErGyldigTjenesteinnholdForISF>("OppholdErGyldigTjenesteinnholdForISF", new InjectionConstructor());
            // The key here is not the class name: it reads
            // SærtjenestePasientadministrertLegebehandling, while the class is
            // SærtjenestePasientadministrertLegemiddelbehandling. Modul 8 resolves this exact key.
            // Changing the key to match the class without editing Modul 8 stops that module from
            // resolving.
            container.RegisterType<IRegel, SærtjenestePasientadministrertLegemiddelbehandling>("SærtjenestePasientadministrertLegebehandling", new InjectionConstructor());
            container.RegisterType<IRegel, SærtjenesteHjemmebasertDialyse>("SærtjenesteHjemmebasertDialyse", new InjectionConstructor());
            // The unsuffixed særtjeneste rules receive 100, 110, 120, 130, 140, 150 and 160. Those
            // values rise in the same order in which the rules are listed in Modul 8, after the
            // two parameterless rules that head that array.
            container.RegisterType<IRegel, SærtjenesteOppbyggingAvTilstandsliste>("SærtjenesteOppbyggingAvTilstandsliste", new InjectionConstructor(100));
            container.RegisterType<IRegel, SærtjenesteOppbyggingAvProsedyreliste>("SærtjenesteOppbyggingAvProsedyreliste", new InjectionConstructor(110));
            container.RegisterType<IRegel, SærtjenesteGruppering>("SærtjenesteGruppering", new InjectionConstructor(120));
            container.RegisterType<IRegel, SærtjenesteEgenskapstilordning>("SærtjenesteEgenskapstilordning", new InjectionConstructor(130));
            container.RegisterType<IRegel, SærtjenesteErTellendeSærtjenesteInnenPeriode>("SærtjenesteErTellendeSærtjenesteInnenPeriode", new InjectionConstructor(140));
            container.RegisterType<IRegel, SærtjenesteABFPoeng>("SærtjenesteABFPoeng", new InjectionConstructor(150));
            container.RegisterType<IRegel, SærtjenesteISFPoeng>("SærtjenesteISFPoeng", new InjectionConstructor(160));
            // Built with 999 and listed fourth in Modul 2, after the two input-order rules.
            container.RegisterType<IRegel, EpisodeDRGGruppering>("EpisodeDRGGruppering", new InjectionConstructor(999));
            // Gets 98, and its _2023 variant also gets 98. Both are listed in Modul 2. The
            // stay-level OppholdDRGGrupperingOppbyggingAvDiagnosekodeListe takes no value, while
            // its _2023 variant gets 98.
            container.RegisterType<IRegel, EpisodeDRGGrupperingOppbyggingAvDiagnosekodeListe>("EpisodeDRGGrupperingOppbyggingAvDiagnosekodeListe", new InjectionConstructor(98));
            // Unity compares keys as exact strings. This key spells Drg in mixed case, unlike the
            // class, and Modul 2 resolves it with the same spelling. Any change to the key has to
            // be copied into that array character for character.
            container.RegisterType<IRegel, EpisodeDRGGrupperingOppbyggingAvProsedyrekoderListe>("EpisodeDrgGrupperingOppbyggingAvProsedyrekoderListe", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdDRGGrupperingOppbyggingAvDiagnosekodeListe>("OppholdDRGGrupperingOppbyggingAvDiagnosekodeListe", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdDRGGrupperingOppbyggingAvProsedyrekodeListe>("OppholdDRGGrupperingOppbyggingAvProsedyrekodeListe", new InjectionConstructor());
            // Built with 999 and listed sixth in Modul 6, after the two list-building rules.
            container.RegisterType<IRegel, OppholdDRGGruppering>("OppholdDRGGruppering", new InjectionConstructor(999));
            // This rule and its _2020, _2021, _2022, _2023 and _2025 variants all use the
            // parameterless constructor. All six are listed in Modul 7.
            container.RegisterType<IRegel, OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner>("OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdErGyldigTjenesteområdeForISF_2017>("OppholdErGyldigTjenesteområdeForISF_2017", new InjectionConstructor());
            container.RegisterType<IRegel, EpisodeErIkkeReellPasientkontakt_2017>("EpisodeErIkkeReellPasientkontakt_2017", new InjectionConstructor());
            // The unsuffixed team-based, web-based and drug-treatment særtjeneste rules go into
            // Modul 8. Their _2020 and _2022 variants go into Modul 11.
            container.RegisterType<IRegel, SærtjenesteSpesielleTeambaserteTjenestetilbud>("SærtjenesteSpesielleTeambaserteTjenestetilbud", new InjectionConstructor());
            container.RegisterType<IRegel, SærtjenesteNettbaserteTjenestetilbud>("SærtjenesteNettbaserteTjenestetilbud", new InjectionConstructor());
            container.RegisterType<IRegel, SærtjenesteLegemiddelbehandling>("SærtjenesteLegemiddelbehandling", new InjectionConstructor());
            container.RegisterType<IRegel, EpisodeErSærfinansiert_2017>("EpisodeErSærfinansiert_2017", new InjectionConstructor());
            container.RegisterType<IRegel, EpisodeErGyldigTelemedisinskHelsehjelp_2017>("EpisodeErGyldigTelemedisinskHelsehjelp_2017", new InjectionConstructor(5));
            // Gets 100 and is listed in Modul 8. SærtjenesteTakst_2020 gets 80 and is listed in
            // Modul 12.
            container.RegisterType<IRegel, SærtjenesteTakst>("SærtjenesteTakst", new InjectionConstructor(100));
            container.RegisterType<IRegel, EpisodeErSærfinansiert_2018>("EpisodeErSærfinansiert_2018", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdErGyldigEnhetOgDRGForISF_2018>("OppholdErGyldigEnhetOgDRGForISF_2018", new InjectionConstructor());
            container.RegisterType<IRegel, EpisodeDRGGrupperingVarighet_2018>("EpisodeDRGGrupperingVarighet_2018", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdDRGGrupperingVarighet_2018>("OppholdDRGGrupperingVarighet_2018", new InjectionConstructor(3));
            container.RegisterType<IRegel, OppholdISFPoeng_2018>("OppholdISFPoeng_2018", new InjectionConstructor(999));
            container.RegisterType<IRegel, OppholdErEpisodeGyldigForOppholdsbeskrivelse_2018>("OppholdErEpisodeGyldigForOppholdsbeskrivelse_2018", new InjectionConstructor(50));
            container.RegisterType<IRegel, OppholdPoengtilleggPalliativBehandling_2018>("OppholdPoengtilleggPalliativBehandling_2018", new InjectionConstructor());
            // The unsuffixed HResept rules all go into Modul 8: the base without a value, the
            // procedure list with 100, the condition list with 110, the grouping with 120 and the
            // property assignment with 130.
            container.RegisterType<IRegel, SærtjenesteHReseptOppgjørsdata>("SærtjenesteHReseptOppgjørsdata", new InjectionConstructor());
            container.RegisterType<IRegel, SærtjenesteHReseptOppgjørsdataOppbyggingAvProsedyreListe>("SærtjenesteHReseptOppgjørsdataOppbyggingAvProsedyreListe", new InjectionConstructor(100));
            container.RegisterType<IRegel, SærtjenesteHReseptOppgjørsdataOppbyggingAvTilstandsliste>("SærtjenesteHReseptOppgjørsdataOppbyggingAvTilstandsliste", new InjectionConstructor(110));
            container.RegisterType<IRegel, SærtjenesteHReseptOppgjørsdataGruppering>("SærtjenesteHReseptOppgjørsdataGruppering", new InjectionConstructor(120));
            container.RegisterType<IRegel, SærtjenesteHReseptOppgjørsdataEgenskapstilordning>("SærtjenesteHReseptOppgjørsdataEgenskapstilordning", new InjectionConstructor(130));
            // Gets 100. The stay version below, and the _2021, _2022 and _2023 variants of both,
            // also get 100. The episode set goes into Modul 2 and the stay set into Modul 6.
            container.RegisterType<IRegel, EpisodeGenereringAvTilleggTilProsedyrekodeliste>("EpisodeGenereringAvTilleggTilProsedyrekodeliste", new InjectionConstructor(100));
            container.RegisterType<IRegel, OppholdGenereringAvTilleggTilProsedyrekodeliste>("OppholdGenereringAvTilleggTilProsedyrekodeliste", new InjectionConstructor(100));
            // This key joins 2017 to the name with no underscore, unlike the other year variants.
            // Modul 7 resolves this exact spelling.
            container.RegisterType<IRegel, OppholdPoengfradragAssistertInseminasjon2017>("OppholdPoengfradragAssistertInseminasjon2017", new InjectionConstructor());
            // Built with 150 and listed in Modul 7. OppholdEvalueringInnmåteHastegrad also gets
            // 150 but is listed in Modul 5.
            container.RegisterType<IRegel, OppholdPoengfradragKorteOpphold>("OppholdPoengfradragKorteOpphold", new InjectionConstructor(150));
            container.RegisterType<IRegel, EpisodeErPsykiskHelsevernEllerRusmiddelavhengig_2019>("EpisodeErPsykiskHelsevernEllerRusmiddelavhengig_2019", new InjectionConstructor(5));
            // Modul 31 holds this rule, TjenesteforløpKonstruksjon and their _2020 variants. The
            // construction rules get 120 and the selection rules take no value.
            container.RegisterType<IRegel, TjenesteforløpSeleksjon>("TjenesteforløpSeleksjon", new InjectionConstructor());
            container.RegisterType<IRegel, TjenesteforløpKonstruksjon>("TjenesteforløpKonstruksjon", new InjectionConstructor(120));
            // Listed in Modul 8, while the _2020 and _2022 variants go into Modul 11.
            container.RegisterType<IRegel, SærtjenesteMedisinskeKvalitetsregistre>("SærtjenesteMedisinskeKvalitetsregistre", new InjectionConstructor());
            // Gets 100, as does its _2020 variant. Both go into Modul 33 together with the two
            // code-list builders, which get 10 and 20.
            container.RegisterType<IRegel, TjenesteforløpGruppering>("TjenesteforløpGruppering", new InjectionConstructor(100));
            // The rules from here to TjenesteforløpFordelingISFUnderliggendeHendelser, except
            // TjenesteforløpBostedskommune, make up Modul 34. TjenesteforløpTFGBasisPoeng takes no
            // value. The others get 110, 120, 130, 140, 150 and 160, matching their listed order
            // in that module.
            container.RegisterType<IRegel, TjenesteforløpTFGBasisPoeng>("TjenesteforløpTFGBasisPoeng", new InjectionConstructor());
            // Goes into Modul 32, not Modul 34, next to the age, duration and duration-calculation
            // rules.
            container.RegisterType<IRegel, TjenesteforløpBostedskommune>("TjenesteforløpBostedskommune", new InjectionConstructor());
            container.RegisterType<IRegel, TjenesteforløpAggregertRessursinnsats>("TjenesteforløpAggregertRessursinnsats", new InjectionConstructor(110));
            container.RegisterType<IRegel, TjenesteforløpABFPoeng>("TjenesteforløpABFPoeng", new InjectionConstructor(120));
            container.RegisterType<IRegel, TjenesteforløpErTellendeISF>("TjenesteforløpErTellendeISF", new InjectionConstructor(130));
            container.RegisterType<IRegel, TjenesteforløpISFBeregning>("TjenesteforløpISFBeregning", new InjectionConstructor(140));
            container.RegisterType<IRegel, TjenesteforløpErHendelseUavhengigNullstillingISF>("TjenesteforløpErHendelseUavhengigNullstillingISF", new InjectionConstructor(150));
            container.RegisterType<IRegel, TjenesteforløpFordelingISFUnderliggendeHendelser>("TjenesteforløpFordelingISFUnderliggendeHendelser", new InjectionConstructor(160));
            // Built with 5 like every other telemedicine variant, and listed in Modul 1.
            container.RegisterType<IRegel, EpisodeErGyldigTelemedisinskHelsehjelp_2019>("EpisodeErGyldigTelemedisinskHelsehjelp_2019", new InjectionConstructor(5));
            container.RegisterType<IRegel, TjenesteforløpKonstruksjon_2020>("TjenesteforløpKonstruksjon_2020", new InjectionConstructor(120));
            container.RegisterType<IRegel, TjenesteforløpSeleksjon_2020>("TjenesteforløpSeleksjon_2020", new InjectionConstructor());
            container.RegisterType<IRegel, TjenesteforløpGruppering_2020>("TjenesteforløpGruppering_2020", new InjectionConstructor(100));
            // Listed in Modul 32 and takes no value. TjenesteforløpTFGGrupperingVarighet gets 10
            // and TjenesteforløpBeregningVarighet gets 5.
            container.RegisterType<IRegel, TjenesteforløpTFGGrupperingAlder>("TjenesteforløpTFGGrupperingAlder", new InjectionConstructor());
            container.RegisterType<IRegel, TjenesteforløpTFGGrupperingVarighet>("TjenesteforløpTFGGrupperingVarighet", new InjectionConstructor(10));
            container.RegisterType<IRegel, TjenesteforløpOppbyggingAvDiagnosekodeliste>("TjenesteforløpOppbyggingAvDiagnosekodeliste", new InjectionConstructor(10));
            container.RegisterType<IRegel, TjenesteforløpOppbyggingAvProsedyrekodeliste>("TjenesteforløpOppbyggingAvProsedyrekodeliste", new InjectionConstructor(20));
            container.RegisterType<IRegel, OppholdPoengtilleggBrannskadebehandlingHaukeland_2019>("OppholdPoengtilleggBrannskadebehandlingHaukeland_2019", new InjectionConstructor());
            container.RegisterType<IRegel, EpisodeErGyldigTelemedisinskHelsehjelp_2020>("EpisodeErGyldigTelemedisinskHelsehjelp_2020", new InjectionConstructor(5));
            container.RegisterType<IRegel, OppholdErGyldigHelsepersonOgDRGForISF_2020>("OppholdErGyldigHelsepersonOgDRGForISF_2020", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdEvalueringInnmåteHastegrad>("OppholdEvalueringInnmåteHastegrad", new InjectionConstructor(150));
            // Unlike its unsuffixed version, this variant is built with 20. Both sit in Modul 1.
            container.RegisterType<IRegel, EpisodeErLaboratorietjeneste_2020>("EpisodeErLaboratorietjeneste_2020", new InjectionConstructor(20));
            container.RegisterType<IRegel, OppholdPoengtilleggPalliativBehandling_2020>("OppholdPoengtilleggPalliativBehandling_2020", new InjectionConstructor());
            // Gets 170, as does OppholdFastsettelseKontakttype, and both go into Modul 5.
            // Kontakttype is the last element of that array.
            container.RegisterType<IRegel, OppholdFastsettelseAktivitetssted>("OppholdFastsettelseAktivitetssted", new InjectionConstructor(170));
            container.RegisterType<IRegel, OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2020>("OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2020", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdErGyldigBostedForISF_2020>("OppholdErGyldigBostedForISF_2020", new InjectionConstructor());
            // The 2020 særtjeneste construction rules registered from here use the parameterless
            // constructor and go into Modul 11. The grouping rules registered after them take
            // values and go into Modul 12.
            container.RegisterType<IRegel, SærtjenesteHjemmebasertDialyse_2020>("SærtjenesteHjemmebasertDialyse_2020", new InjectionConstructor());
            container.RegisterType<IRegel, SærtjenesteSpesielleTeambaserteTjenestetilbud_2020>("SærtjenesteSpesielleTeambaserteTjenestetilbud_2020", new InjectionConstructor());
            container.RegisterType<IRegel, SærtjenesteNettbaserteTjenestetilbud_2020>("SærtjenesteNettbaserteTjenestetilbud_2020", new InjectionConstructor());
            container.RegisterType<IRegel, SærtjenesteLegemiddelbehandling_2020>("SærtjenesteLegemiddelbehandling_2020", new InjectionConstructor());
            container.RegisterType<IRegel, SærtjenesteMedisinskeKvalitetsregistre_2020>("SærtjenesteMedisinskeKvalitetsregistre_2020", new InjectionConstructor());
            container.RegisterType<IRegel, SærtjenesteHReseptOppgjørsdata_2020>("SærtjenesteHReseptOppgjørsdata_2020", new InjectionConstructor());
            // The 2020 counting, ABF and ISF rules keep the values 140, 150 and 160 of their
            // unsuffixed versions. They are resolved in Modul 13 rather than Modul 8.
            container.RegisterType<IRegel, SærtjenesteErTellendeSærtjenesteInnenPeriode_2020>("SærtjenesteErTellendeSærtjenesteInnenPeriode_2020", new InjectionConstructor(140));
            container.RegisterType<IRegel, SærtjenesteABFPoeng_2020>("SærtjenesteABFPoeng_2020", new InjectionConstructor(150));
            container.RegisterType<IRegel, SærtjenesteISFPoeng_2020>("SærtjenesteISFPoeng_2020", new InjectionConstructor(160));
            container.RegisterType<IRegel, SærtjenesteOppbyggingAvTilstandsliste_2020>("SærtjenesteOppbyggingAvTilstandsliste_2020", new InjectionConstructor(100));
            container.RegisterType<IRegel, SærtjenesteOppbyggingAvProsedyreliste_2020>("SærtjenesteOppbyggingAvProsedyreliste_2020", new InjectionConstructor(110));
            container.RegisterType<IRegel, SærtjenesteHReseptOppgjørsdataGruppering_2020>("SærtjenesteHReseptOppgjørsdataGruppering_2020", new InjectionConstructor(120));
            container.RegisterType<IRegel, SærtjenesteEgenskapstilordning_2020>("SærtjenesteEgenskapstilordning_2020", new InjectionConstructor(130));
            // These HResept 2020 list builders keep the base values: 110 for the condition list
            // and 100 for the procedure list. Both are listed in Modul 12.
            container.RegisterType<IRegel, SærtjenesteHReseptOppgjørsdataOppbyggingAvTilstandsliste_2020>("SærtjenesteHReseptOppgjørsdataOppbyggingAvTilstandsliste_2020", new InjectionConstructor(110));
            container.RegisterType<IRegel, SærtjenesteHReseptOppgjørsdataOppbyggingAvProsedyreListe_2020>("SærtjenesteHReseptOppgjørsdataOppbyggingAvProsedyreListe_2020", new InjectionConstructor(100));
            container.RegisterType<IRegel, SærtjenesteHReseptOppgjørsdataEgenskapstilordning_2020>("SærtjenesteHReseptOppgjørsdataEgenskapstilordning_2020", new InjectionConstructor(130));
            container.RegisterType<IRegel, SærtjenesteGruppering_2020>("SærtjenesteGruppering_2020", new InjectionConstructor(120));
            container.RegisterType<IRegel, SærtjenesteTakst_2020>("SærtjenesteTakst_2020", new InjectionConstructor(80));
            // Listed in Modul 11 with its _2022 and _2023 variants, which take no value.
            // SærtjenesteSamarbeidsaktiviteter_2024 gets 100.
            container.RegisterType<IRegel, SærtjenesteSamarbeidsaktiviteter>("SærtjenesteSamarbeidsaktiviteter", new InjectionConstructor());
            container.RegisterType<IRegel, EpisodeDRGGrupperingVarighet_2020>("EpisodeDRGGrupperingVarighet_2020", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdDRGGrupperingVarighet_2020>("OppholdDRGGrupperingVarighet_2020", new InjectionConstructor(3));
            // Gets 115, as does the _2021 variant. Both are listed in Modul 12.
            container.RegisterType<IRegel, SærtjenesteGenereringAvTilleggTilProsedyrekodeliste>("SærtjenesteGenereringAvTilleggTilProsedyrekodeliste", new InjectionConstructor(115));
            // The 2021 dialysis rule goes into Modul 11. The 2021 procedure list rule below keeps
            // 110 and goes into Modul 12.
            container.RegisterType<IRegel, SærtjenesteHjemmebasertDialyse_2021>("SærtjenesteHjemmebasertDialyse_2021", new InjectionConstructor());
            container.RegisterType<IRegel, SærtjenesteOppbyggingAvProsedyreliste_2021>("SærtjenesteOppbyggingAvProsedyreliste_2021", new InjectionConstructor(110));
            container.RegisterType<IRegel, OppholdsRekonstruksjonAvOppholdMedFlereKontakterSammeDagMedVisseTyperHelsepersonell_2021>("OppholdsRekonstruksjonAvOppholdMedFlereKontakterSammeDagMedVisseTyperHelsepersonell_2021", new InjectionConstructor(13));
            // Built with 5 and listed third in Modul 32, between the age rule and the TFG duration
            // rule.
            container.RegisterType<IRegel, TjenesteforløpBeregningVarighet>("TjenesteforløpBeregningVarighet", new InjectionConstructor(5));
            container.RegisterType<IRegel, EpisodeErGyldigTelemedisinskHelsehjelp_2021>("EpisodeErGyldigTelemedisinskHelsehjelp_2021", new InjectionConstructor(5));
            container.RegisterType<IRegel, EpisodeErIndirekteHelsehjelp_2021>("EpisodeErIndirekteHelsehjelp_2021", new InjectionConstructor(6));
            container.RegisterType<IRegel, OppholdsRekonstruksjonVedEndagsoppholdMedEpisoderIBestemteDRGerFullOppsplitting_2021>("OppholdsRekonstruksjonVedEndagsoppholdMedEpisoderIBestemteDRGerFullOppsplitting_2021", new InjectionConstructor(10));
            container.RegisterType<IRegel, OppholdsRekonstruksjonVedEndagsoppholdMedEpisoderIBestemteDRGerDelvisOppsplitting_2021>("OppholdsRekonstruksjonVedEndagsoppholdMedEpisoderIBestemteDRGerDelvisOppsplitting_2021", new InjectionConstructor(11));
            container.RegisterType<IRegel, OppholdErGyldigHelsepersonOgDRGForISF_2021>("OppholdErGyldigHelsepersonOgDRGForISF_2021", new InjectionConstructor());
            container.RegisterType<IRegel, EpisodeGenereringAvTilleggTilProsedyrekodeliste_2021>("EpisodeGenereringAvTilleggTilProsedyrekodeliste_2021", new InjectionConstructor(100));
            container.RegisterType<IRegel, OppholdGenereringAvTilleggTilProsedyrekodeliste_2021>("OppholdGenereringAvTilleggTilProsedyrekodeliste_2021", new InjectionConstructor(100));
            container.RegisterType<IRegel, Episodeseleksjon_2021>("Episodeseleksjon_2021", new InjectionConstructor());
            container.RegisterType<IRegel, EpisodeErPsykiskHelsevernEllerRusmiddelavhengig_2021>("EpisodeErPsykiskHelsevernEllerRusmiddelavhengig_2021", new InjectionConstructor(3));
            container.RegisterType<IRegel, SærtjenesteGenereringAvTilleggTilProsedyrekodeliste_2021>("SærtjenesteGenereringAvTilleggTilProsedyrekodeliste_2021", new InjectionConstructor(115));
            container.RegisterType<IRegel, OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2021>("OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2021", new InjectionConstructor());
            // The 2022 særtjeneste rules registered from here take no value and each one is listed
            // in Modul 11.
            container.RegisterType<IRegel, SærtjenesteSamarbeidsaktiviteter_2022>("SærtjenesteSamarbeidsaktiviteter_2022", new InjectionConstructor());
            container.RegisterType<IRegel, EpisodeGenereringAvTilleggTilProsedyrekodeliste_2022>("EpisodeGenereringAvTilleggTilProsedyrekodeliste_2022", new InjectionConstructor(100));
            container.RegisterType<IRegel, OppholdGenereringAvTilleggTilProsedyrekodeliste_2022>("OppholdGenereringAvTilleggTilProsedyrekodeliste_2022", new InjectionConstructor(100));
            container.RegisterType<IRegel, SærtjenesteHjemmebasertDialyse_2022>("SærtjenesteHjemmebasertDialyse_2022", new InjectionConstructor());
            container.RegisterType<IRegel, SærtjenesteSpesielleTeambaserteTjenestetilbud_2022>("SærtjenesteSpesielleTeambaserteTjenestetilbud_2022", new InjectionConstructor());
            container.RegisterType<IRegel, SærtjenesteNettbaserteTjenestetilbud_2022>("SærtjenesteNettbaserteTjenestetilbud_2022", new InjectionConstructor());
            container.RegisterType<IRegel, SærtjenesteLegemiddelbehandling_2022>("SærtjenesteLegemiddelbehandling_2022", new InjectionConstructor());
            container.RegisterType<IRegel, SærtjenesteMedisinskeKvalitetsregistre_2022>("SærtjenesteMedisinskeKvalitetsregistre_2022", new InjectionConstructor());
            // This is an episode-level rule built with 4 and listed in Modul 1, not in any
            // særtjeneste module.
            container.RegisterType<IRegel, EpisodeErGyldigForOpprettelseAvSærtjeneste>("EpisodeErGyldigForOpprettelseAvSærtjeneste", new InjectionConstructor(4));
            container.RegisterType<IRegel, SærtjenesteHReseptOppgjørsdata_2022>("SærtjenesteHReseptOppgjørsdata_2022", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2022>("OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2022", new InjectionConstructor());
            // This rule and the _2025 variant both get 130, the same as the unsuffixed
            // TjenesteforløpErTellendeISF. All three are listed in Modul 34.
            container.RegisterType<IRegel, TjenesteforløpErTellendeISF_2022>("TjenesteforløpErTellendeISF_2022", new InjectionConstructor(130));
            container.RegisterType<IRegel, TjenesteforløpErTellendeISF_2025>("TjenesteforløpErTellendeISF_2025", new InjectionConstructor(130));
            container.RegisterType<IRegel, EpisodeErUtførtAvISFGodkjentAvdeling_2023>("EpisodeErUtførtAvISFGodkjentAvdeling_2023", new InjectionConstructor());
            container.RegisterType<IRegel, EpisodeErPsykiskHelsevernEllerRusmiddelavhengig_2023>("EpisodeErPsykiskHelsevernEllerRusmiddelavhengig_2023", new InjectionConstructor(3));
            container.RegisterType<IRegel, OppholdFastsettelseKontakttype>("OppholdFastsettelseKontakttype", new InjectionConstructor(170));
            container.RegisterType<IRegel, SærtjenesteSamarbeidsaktiviteter_2023>("SærtjenesteSamarbeidsaktiviteter_2023", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdPoengtilleggKonsentrerteTverrfagligeHelsetilbud>("OppholdPoengtilleggKonsentrerteTverrfagligeHelsetilbud", new InjectionConstructor());
            container.RegisterType<IRegel, Episodeseleksjon_2023>("Episodeseleksjon_2023", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdGenereringAvTilleggTilProsedyrekodeliste_2023>("OppholdGenereringAvTilleggTilProsedyrekodeliste_2023", new InjectionConstructor(100));
            container.RegisterType<IRegel, EpisodeGenereringAvTilleggTilProsedyrekodeliste_2023>("EpisodeGenereringAvTilleggTilProsedyrekodeliste_2023", new InjectionConstructor(100));
            container.RegisterType<IRegel, OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2023>("OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2023", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2025>("OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2025", new InjectionConstructor());
            container.RegisterType<IRegel, OppholdErGyldigHelsepersonOgDRGForISF_2023>("OppholdErGyldigHelsepersonOgDRGForISF_2023", new InjectionConstructor());
            container.RegisterType<IRegel, EpisodeDRGGrupperingOppbyggingAvDiagnosekodeListe_2023>("EpisodeDRGGrupperingOppbyggingAvDiagnosekodeListe_2023", new InjectionConstructor(98));
            container.RegisterType<IRegel, OppholdDRGGrupperingOppbyggingAvDiagnosekodeListe_2023>("OppholdDRGGrupperingOppbyggingAvDiagnosekodeListe_2023", new InjectionConstructor(98));
            container.RegisterType<IRegel, EpisodeErHovedtilstand_2024>("EpisodeErHovedtilstand_2024", new InjectionConstructor(2));
            container.RegisterType<IRegel, OppholdErGyldigEnhetOgDRGForISF_2024>("OppholdErGyldigEnhetOgDRGForISF_2024", new InjectionConstructor());
            // Gets 108, and EpisodeErLysaktivitet_2024 gets 109. Both are listed in Modul 1.
            container.RegisterType<IRegel, EpisodeErSamarbeidsaktivitet_2024>("EpisodeErSamarbeidsaktivitet_2024", new InjectionConstructor(108));
            container.RegisterType<IRegel, Episodeseleksjon_2024>("Episodeseleksjon_2024", new InjectionConstructor());
            // Built with 101 and listed in Modul 11, next to
            // SærtjenesteSamarbeidsaktiviteter_2024.
            container.RegisterType<IRegel, SærtjenesteLysbehandling_2024>("SærtjenesteLysbehandling_2024", new InjectionConstructor(101));
            container.RegisterType<IRegel, EpisodeErLysaktivitet_2024>("EpisodeErLysaktivitet_2024", new InjectionConstructor(109));
            container.RegisterType<IRegel, SærtjenesteSamarbeidsaktiviteter_2024>("SærtjenesteSamarbeidsaktiviteter_2024", new InjectionConstructor(100));
            container.RegisterType<IRegel, OppholdErGyldigHelsepersonOgDRGForISF_2024>("OppholdErGyldigHelsepersonOgDRGForISF_2024", new InjectionConstructor());
            // The two 2025 property-assignment rules keep 130 and are the last entries in Modul
            // 12. SærtjenesteISFPoeng_2025 keeps 160 and is the last entry in Modul 13.
            container.RegisterType<IRegel, SærtjenesteEgenskapstilordning_2025>("SærtjenesteEgenskapstilordning_2025", new InjectionConstructor(130));
            container.RegisterType<IRegel, SærtjenesteHReseptOppgjørsdataEgenskapstilordning_2025>("SærtjenesteHReseptOppgjørsdataEgenskapstilordning_2025", new InjectionConstructor(130));
            container.RegisterType<IRegel, SærtjenesteISFPoeng_2025>("SærtjenesteISFPoeng_2025", new InjectionConstructor(160));
            // Listed last in Modul 1.
            container.RegisterType<IRegel, EpisodeErIkkeReellPasientkontakt_2025>("EpisodeErIkkeReellPasientkontakt_2025", new InjectionConstructor());
            // Listed last in Modul 7.
            container.RegisterType<IRegel, OppholdPoengtilleggEgenandel>("OppholdPoengtilleggEgenandel", new InjectionConstructor());

            // Each module is built through the Modul constructor that matches four arguments: a
            // string, an int, an ILogger and an IRegel array. The logger is the unnamed default.
            // ResolvedArrayParameter resolves each named rule and keeps the listed order, so here
            // element 0 is EpisodeErPasientBosattINorge and the last element is
            // EpisodeErIkkeReellPasientkontakt_2025. The int always equals the number in the
            // module's key.
            container.RegisterType<IModul, Modul>("Modul 1", new InjectionConstructor("Episodeanalyse", 1, new ResolvedParameter<ILogger>(), new ResolvedArrayParameter<IRegel>(new ResolvedParameter<IRegel>("EpisodeErPasientBosattINorge"),
                new ResolvedParameter<IRegel>("EpisodeDRGGrupperingAlder"),
                new ResolvedParameter<IRegel>("EpisodeErLaboratorietjeneste"),
                new ResolvedParameter<IRegel>("EpisodeLOSDagerOgDøgnskiller"),
                new ResolvedParameter<IRegel>("Episodespesialisering"),
                new ResolvedParameter<IRegel>("EpisodeDRGGrupperingVarighet"),
                new ResolvedParameter<IRegel>("EpisodeDRGGrupperingAvslutningsmåte"),
                new ResolvedParameter<IRegel>("EpisodeLOS24Timersperioder"),
                new ResolvedParameter<IRegel>("EpisodeErSærfinansiert"),
                new ResolvedParameter<IRegel>("EpisodeErHovedtilstand"),
                new ResolvedParameter<IRegel>("EpisodeErPsykiskHelsevernEllerRusmiddelavhengig"),
                new ResolvedParameter<IRegel>("EpisodeErGyldigTelemedisinskHelsehjelp"),
                new ResolvedParameter<IRegel>("EpisodeErIndirekteHelsehjelp"),
                new ResolvedParameter<IRegel>("EpisodeInneholderHjemmebasertPeriotonealdialyse"),
                                                new ResolvedParameter<IRegel>("EpisodeInneholderPasientadministrertLegemiddelbehandling"),
                                                new ResolvedParameter<IRegel>("EpisodeFørsteUtskrivningsklartidspunkt"),
                                                new ResolvedParameter<IRegel>("EpisodeErUtførtAvISFGodkjentAvdeling"),
                                                new ResolvedParameter<IRegel>("EpisodeErDødVedAnkomst"),
                                                new ResolvedParameter<IRegel>("EpisodeErIkkeReellPasientkontakt"),
                                                new ResolvedParameter<IRegel>("EpisodeErIkkeReellPasientkontakt_2017"),
                                                new ResolvedParameter<IRegel>("EpisodeErSærfinansiert_2017"),
                                                new ResolvedParameter<IRegel>("EpisodeErGyldigTelemedisinskHelsehjelp_2017"),
                                                new ResolvedParameter<IRegel>("EpisodeErSærfinansiert_2018"),
                                                new ResolvedParameter<IRegel>("EpisodeDRGGrupperingVarighet_2018"),
                                                new ResolvedParameter<IRegel>("EpisodeErPsykiskHelsevernEllerRusmiddelavhengig_2019"),
                                                new ResolvedParameter<IRegel>("EpisodeErGyldigTelemedisinskHelsehjelp_2019"),
                                                new ResolvedParameter<IRegel>("EpisodeErGyldigTelemedisinskHelsehjelp_2020"),
                                                new ResolvedParameter<IRegel>("EpisodeErLaboratorietjeneste_2020"),
                                                new ResolvedParameter<IRegel>("EpisodeDRGGrupperingVarighet_2020"),
                                                new ResolvedParameter<IRegel>("EpisodeErGyldigTelemedisinskHelsehjelp_2021"),
                                                new ResolvedParameter<IRegel>("EpisodeErIndirekteHelsehjelp_2021"),
                                                new ResolvedParameter<IRegel>("EpisodeErPsykiskHelsevernEllerRusmiddelavhengig_2021"),
                                                new ResolvedParameter<IRegel>("EpisodeErGyldigForOpprettelseAvSærtjeneste"),
                                                new ResolvedParameter<IRegel>("EpisodeErUtførtAvISFGodkjentAvdeling_2023"),
                                                new ResolvedParameter<IRegel>("EpisodeErPsykiskHelsevernEllerRusmiddelavhengig_2023"),
                                                new ResolvedParameter<IRegel>("EpisodeErHovedtilstand_2024"),
                                                new ResolvedParameter<IRegel>("EpisodeErSamarbeidsaktivitet_2024"),
                                                new ResolvedParameter<IRegel>("EpisodeErLysaktivitet_2024"),
                                                new ResolvedParameter<IRegel>("EpisodeErIkkeReellPasientkontakt_2025")
                                                )));

            // The display string repeats the key of the first rule, EpisodeDRGBeregning, not the
            // module key. The array mixes the DRG steps with every version of the episode
            // procedure-supplement rule and both versions of the diagnosis list builder.
            container.RegisterType<IModul, Modul>("Modul 2", new InjectionConstructor("EpisodeDRGBeregning", 2, new ResolvedParameter<ILogger>(), new ResolvedArrayParameter<IRegel>(new ResolvedParameter<IRegel>("EpisodeDRGBeregning"),
                new ResolvedParameter<IRegel>("EpisodeDRGGrupperingRekkefølgeDiagnosekoderInputstringen"),
                new ResolvedParameter<IRegel>("EpisodeDRGGrupperingRekkefølgeProsedyrekoderInputstringen"),
                new ResolvedParameter<IRegel>("EpisodeDRGGruppering"),
                new ResolvedParameter<IRegel>("EpisodeDRGGrupperingOppbyggingAvDiagnosekodeListe"),
                new ResolvedParameter<IRegel>("EpisodeDrgGrupperingOppbyggingAvProsedyrekoderListe"),
                new ResolvedParameter<IRegel>("EpisodeGenereringAvTilleggTilProsedyrekodeliste"),
                new ResolvedParameter<IRegel>("EpisodeGenereringAvTilleggTilProsedyrekodeliste_2021"),
                new ResolvedParameter<IRegel>("EpisodeGenereringAvTilleggTilProsedyrekodeliste_2022"),
                new ResolvedParameter<IRegel>("EpisodeGenereringAvTilleggTilProsedyrekodeliste_2023"),
                new ResolvedParameter<IRegel>("EpisodeDRGGrupperingOppbyggingAvDiagnosekodeListe_2023")
                )));

            // This module holds only the selection variants. Adding a new year means registering
            // the rule above and appending its key here; without the second step the new class is
            // never built.
            container.RegisterType<IModul, Modul>("Modul 3", new InjectionConstructor("Episodeseleksjon", 3, new ResolvedParameter<ILogger>(), new ResolvedArrayParameter<IRegel>(new ResolvedParameter<IRegel>("Episodeseleksjon"),
                                                new ResolvedParameter<IRegel>("Episodeseleksjon_2021"),
                                                new ResolvedParameter<IRegel>("Episodeseleksjon_2023"),
                                                new ResolvedParameter<IRegel>("Episodeseleksjon_2024")
                                                )));

            // The array starts with Oppholdskonstruksjon, built with 1, and then lists the
            // validity, first-and-last and reconstruction rules. The 2021 partial-split rule is
            // listed last even though its value, 11, falls between the other two 2021 values.
            container.RegisterType<IModul, Modul>("Modul 4", new InjectionConstructor("Oppholdskonstruksjon", 4, new ResolvedParameter<ILogger>(), new ResolvedArrayParameter<IRegel>(new ResolvedParameter<IRegel>("Oppholdskonstruksjon"),
                                                new ResolvedParameter<IRegel>("OppholdErEpisodeGyldigForOppholdsbeskrivelse"),
                                                new ResolvedParameter<IRegel>("OppholdFørsteOgSisteTellendeEpisode"),
                                                new ResolvedParameter<IRegel>("OppholdsRekonstruksjonVedEndagsoppholdMedEpisoderIBestemteDRGer"),
                                                new ResolvedParameter<IRegel>("OppholdsRekonstruksjonAvOppholdMedFlereKontakterSammeDagMedVisseTyperHelsepersonell"),
                                                new ResolvedParameter<IRegel>("OppholdErEpisodeGyldigForOppholdsbeskrivelse_2018"),
                                                new ResolvedParameter<IRegel>("OppholdsRekonstruksjonVedEndagsoppholdMedEpisoderIBestemteDRGerFullOppsplitting_2021"),
                                                new ResolvedParameter<IRegel>("OppholdsRekonstruksjonAvOppholdMedFlereKontakterSammeDagMedVisseTyperHelsepersonell_2021"),
                                                new ResolvedParameter<IRegel>("OppholdsRekonstruksjonVedEndagsoppholdMedEpisoderIBestemteDRGerDelvisOppsplitting_2021")
                                                )));

            // The display string is Oppholdsbeskrivelse. Its array holds all three
            // OppholdDRGGrupperingVarighet versions and every Opphold rule built with a value from
            // 100 to 107.
            container.RegisterType<IModul, Modul>("Modul 5", new InjectionConstructor("Oppholdsbeskrivelse", 5, new ResolvedParameter<ILogger>(), new ResolvedArrayParameter<IRegel>(new ResolvedParameter<IRegel>("OppholdPasient"),
                new ResolvedParameter<IRegel>("OppholdDRGGrupperingAlder"),
                new ResolvedParameter<IRegel>("OppholdDRGGrupperingAvslutningsmåte"),
                new ResolvedParameter<IRegel>("OppholdDRGGrupperingVarighet"),
                new ResolvedParameter<IRegel>("OppholdBostedskommune"),
                new ResolvedParameter<IRegel>("OppholdTilstander"),
                new ResolvedParameter<IRegel>("OppholdProsedyrer"),
                new ResolvedParameter<IRegel>("OppholdErHovedtilstand"),
                new ResolvedParameter<IRegel>("OppholdVarighetForPoengberegning"),
                new ResolvedParameter<IRegel>("OppholdHelseperson"),
                new ResolvedParameter<IRegel>("OppholdTakst"),
                new ResolvedParameter<IRegel>("OppholdTilSted"),
                new ResolvedParameter<IRegel>("OppholdErSærfinansiert"),
                new ResolvedParameter<IRegel>("OppholdFørsteUtskrivningsklartidspunkt"),
                new ResolvedParameter<IRegel>("OppholdErPsykiskHelsevernEllerRusmiddelavhengig"),
                new ResolvedParameter<IRegel>("OppholdUnikLegekontaktDRGKode"),
                new ResolvedParameter<IRegel>("OppholdErLaboratorietjeneste"),
                new ResolvedParameter<IRegel>("OppholdRapporteringsenhet"),
                new ResolvedParameter<IRegel>("OppholdHovedepisode"),
                new ResolvedParameter<IRegel>("OppholdOmsorgsnivå"),
                new ResolvedParameter<IRegel>("OppholdErKnyttetTilAvdelingGodkjentForISFRefusjon"),
                new ResolvedParameter<IRegel>("OppholdTildelingAvDebitoregenskap"),
                new ResolvedParameter<IRegel>("OppholdDRGGrupperingVarighet_2018"),
                new ResolvedParameter<IRegel>("OppholdEvalueringInnmåteHastegrad"),
                new ResolvedParameter<IRegel>("OppholdFastsettelseAktivitetssted"),
                new ResolvedParameter<IRegel>("OppholdDRGGrupperingVarighet_2020"),
                new ResolvedParameter<IRegel>("OppholdFastsettelseKontakttype")
                )));

            // This mirrors Modul 2 for stays. The order differs in one place: here
            // OppholdDRGGruppering comes after the two list builders, while in Modul 2
            // EpisodeDRGGruppering comes before them.
            container.RegisterType<IModul, Modul>("Modul 6", new InjectionConstructor("OppholdDRGBeregning", 6, new ResolvedParameter<ILogger>(), new ResolvedArrayParameter<IRegel>(new ResolvedParameter<IRegel>("OppholdDRGBeregning"),
                new ResolvedParameter<IRegel>("OppholdDRGGrupperingRekkefølgeDiagnosekoderInputstringen"),
                new ResolvedParameter<IRegel>("OppholdDRGGrupperingRekkefølgeProsedyrekoderInputstringen"),
                new ResolvedParameter<IRegel>("OppholdDRGGrupperingOppbyggingAvDiagnosekodeListe"),
                new ResolvedParameter<IRegel>("OppholdDRGGrupperingOppbyggingAvProsedyrekodeListe"),
                new ResolvedParameter<IRegel>("OppholdDRGGruppering"),
                new ResolvedParameter<IRegel>("OppholdGenereringAvTilleggTilProsedyrekodeliste"),
                new ResolvedParameter<IRegel>("OppholdGenereringAvTilleggTilProsedyrekodeliste_2021"),
                new ResolvedParameter<IRegel>("OppholdGenereringAvTilleggTilProsedyrekodeliste_2022"),
                new ResolvedParameter<IRegel>("OppholdGenereringAvTilleggTilProsedyrekodeliste_2023"),
                new ResolvedParameter<IRegel>("OppholdDRGGrupperingOppbyggingAvDiagnosekodeListe_2023")
                )));

            // This is the largest array in the method. It starts with OppholdDRGBasispoeng, which
            // takes no value, and OppholdPoengberegning, which takes 990. It holds every ISF
            // validity check and every point supplement and deduction registered above.
            container.RegisterType<IModul, Modul>("Modul 7", new InjectionConstructor("OppholdPoengberegning", 7, new ResolvedParameter<ILogger>(), new ResolvedArrayParameter<IRegel>(new ResolvedParameter<IRegel>("OppholdDRGBasispoeng"),
                new ResolvedParameter<IRegel>("OppholdPoengberegning"),
                new ResolvedParameter<IRegel>("OppholdPoengtilleggPrimærRehabilitering"),
                new ResolvedParameter<IRegel>("OppholdPoengtilleggLangLiggetid"),
                new ResolvedParameter<IRegel>("OppholdPoengtilleggRehabiliteringSekundær"),
                                        new ResolvedParameter<IRegel>("OppholdPoengtilleggOrgandonasjon"),
                                        new ResolvedParameter<IRegel>("OppholdPoengtilleggPalliativBehandling"),
                                        new ResolvedParameter<IRegel>("OppholdPoengtilleggGrupperettetPasientopplæring"),
                                        new ResolvedParameter<IRegel>("OppholdPoengfradragRituellOmskjæring"),
                                        new ResolvedParameter<IRegel>("OppholdPoengfradragAssistertInseminasjon"),
                                        new ResolvedParameter<IRegel>("OppholdPoengfradragSteriliseringSomHovedtilstand"),
                                        new ResolvedParameter<IRegel>("OppholdErGyldigBostedForISF"),
                                        new ResolvedParameter<IRegel>("OppholdErGyldigHelsepersonOgDRGForISF"),
                                        new ResolvedParameter<IRegel>("OppholdErGyldigOppholdsavslutningForISF"),
                                        new ResolvedParameter<IRegel>("OppholdISFPoeng"),
                                        new ResolvedParameter<IRegel>("OppholdPoengtilleggMultipleLegekonsultasjoner"),
                                        new ResolvedParameter<IRegel>("OppholdErGyldigTjenesteområdeForISF"),
                                        new ResolvedParameter<IRegel>("OppholdErGyldigFinansieringsmåteForISF"),
                                        new ResolvedParameter<IRegel>("OppholdErGyldigEnhetOgDRGForISF"),
                                        new ResolvedParameter<IRegel>("OppholdPoengtilleggBrannskadebehandlingHaukeland"),
                                        new ResolvedParameter<IRegel>("OppholdPoengtilleggMedikamentellKreftbehandling"),
                                        new ResolvedParameter<IRegel>("OppholdErGyldigTjenesteinnholdForISF"),
                                        new ResolvedParameter<IRegel>("OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner"),
                                        new ResolvedParameter<IRegel>("OppholdErGyldigTjenesteområdeForISF_2017"),
                                        new ResolvedParameter<IRegel>("OppholdErGyldigEnhetOgDRGForISF_2018"),
                                        new ResolvedParameter<IRegel>("OppholdISFPoeng_2018"),
                                        new ResolvedParameter<IRegel>("OppholdPoengtilleggPalliativBehandling_2018"),
                                        new ResolvedParameter<IRegel>("OppholdPoengfradragAssistertInseminasjon2017"),
                                        new ResolvedParameter<IRegel>("OppholdPoengfradragKorteOpphold"),
                                        new ResolvedParameter<IRegel>("OppholdPoengtilleggBrannskadebehandlingHaukeland_2019"),
                                        new ResolvedParameter<IRegel>("OppholdErGyldigHelsepersonOgDRGForISF_2020"),
                                        new ResolvedParameter<IRegel>("OppholdPoengtilleggPalliativBehandling_2020"),
                                        new ResolvedParameter<IRegel>("OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2020"),
                                        new ResolvedParameter<IRegel>("OppholdErGyldigBostedForISF_2020"),
                                        new ResolvedParameter<IRegel>("OppholdErGyldigHelsepersonOgDRGForISF_2021"),
                                        new ResolvedParameter<IRegel>("OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2021"),
                                        new ResolvedParameter<IRegel>("OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2022"),
                                        new ResolvedParameter<IRegel>("OppholdPoengtilleggKonsentrerteTverrfagligeHelsetilbud"),
                                        new ResolvedParameter<IRegel>("OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2023"),
                                        new ResolvedParameter<IRegel>("OppholdPoengtilleggSærskilteAmbulanteKonsultasjoner_2025"),
                                        new ResolvedParameter<IRegel>("OppholdErGyldigHelsepersonOgDRGForISF_2023"),
                                        new ResolvedParameter<IRegel>("OppholdErGyldigEnhetOgDRGForISF_2024"),
                                        new ResolvedParameter<IRegel>("OppholdErGyldigHelsepersonOgDRGForISF_2024"),
                                        new ResolvedParameter<IRegel>("OppholdPoengtilleggEgenandel")
                                        )));

            // Collects the unsuffixed særtjeneste and HResept rules. The first key is the one
            // spelled Legebehandling, matching the registration above, not the class name.
            container.RegisterType<IModul, Modul>("Modul 8", new InjectionConstructor("SærtjenesteKonstruksjonOgPoengberegning", 8, new ResolvedParameter<ILogger>(), new ResolvedArrayParameter<IRegel>(new ResolvedParameter<IRegel>("SærtjenestePasientadministrertLegebehandling"),
                new ResolvedParameter<IRegel>("SærtjenesteHjemmebasertDialyse"),
                new ResolvedParameter<IRegel>("SærtjenesteOppbyggingAvTilstandsliste"),
                new ResolvedParameter<IRegel>("SærtjenesteOppbyggingAvProsedyreliste"),
                new ResolvedParameter<IRegel>("SærtjenesteGruppering"),
                new ResolvedParameter<IRegel>("SærtjenesteEgenskapstilordning"),
                new ResolvedParameter<IRegel>("SærtjenesteErTellendeSærtjenesteInnenPeriode"),
                new ResolvedParameter<IRegel>("SærtjenesteABFPoeng"),
                new ResolvedParameter<IRegel>("SærtjenesteISFPoeng"),
                new ResolvedParameter<IRegel>("SærtjenesteSpesielleTeambaserteTjenestetilbud"),
                new ResolvedParameter<IRegel>("SærtjenesteNettbaserteTjenestetilbud"),
                new ResolvedParameter<IRegel>("SærtjenesteLegemiddelbehandling"),
                new ResolvedParameter<IRegel>("SærtjenesteTakst"),
                new ResolvedParameter<IRegel>("SærtjenesteHReseptOppgjørsdata"),
                new ResolvedParameter<IRegel>("SærtjenesteHReseptOppgjørsdataOppbyggingAvProsedyreListe"),
                new ResolvedParameter<IRegel>("SærtjenesteHReseptOppgjørsdataOppbyggingAvTilstandsliste"),
                new ResolvedParameter<IRegel>("SærtjenesteHReseptOppgjørsdataGruppering"),
                new ResolvedParameter<IRegel>("SærtjenesteHReseptOppgjørsdataEgenskapstilordning"),
                new ResolvedParameter<IRegel>("SærtjenesteMedisinskeKvalitetsregistre")
                )));

            // The numbering jumps from 8 to 11, and this method registers no Modul 9 or Modul 10.
            // Here the array opens on the next line with no leading rule, and the 2020 to 2024
            // construction rules follow.
            container.RegisterType<IModul, Modul>("Modul 11", new InjectionConstructor("SærtjenesteKonstruksjon", 11, new ResolvedParameter<ILogger>(), new ResolvedArrayParameter<IRegel>(
                new ResolvedParameter<IRegel>("SærtjenesteHjemmebasertDialyse_2020"),
                new ResolvedParameter<IRegel>("SærtjenesteSpesielleTeambaserteTjenestetilbud_2020"),
                new ResolvedParameter<IRegel>("SærtjenesteNettbaserteTjenestetilbud_2020"),
                new ResolvedParameter<IRegel>("SærtjenesteLegemiddelbehandling_2020"),
                new ResolvedParameter<IRegel>("SærtjenesteMedisinskeKvalitetsregistre_2020"),
                new ResolvedParameter<IRegel>("SærtjenesteHReseptOppgjørsdata_2020"),
                new ResolvedParameter<IRegel>("SærtjenesteSamarbeidsaktiviteter"),
                new ResolvedParameter<IRegel>("SærtjenesteHjemmebasertDialyse_2021"),
                new ResolvedParameter<IRegel>("SærtjenesteSamarbeidsaktiviteter_2022"),
                new ResolvedParameter<IRegel>("SærtjenesteHjemmebasertDialyse_2022"),
                new ResolvedParameter<IRegel>("SærtjenesteSpesielleTeambaserteTjenestetilbud_2022"),
                            new ResolvedParameter<IRegel>("SærtjenesteNettbaserteTjenestetilbud_2022"),
                            new ResolvedParameter<IRegel>("SærtjenesteLegemiddelbehandling_2022"),
                            new ResolvedParameter<IRegel>("SærtjenesteMedisinskeKvalitetsregistre_2022"),
                            new ResolvedParameter<IRegel>("SærtjenesteHReseptOppgjørsdata_2022"),
                            new ResolvedParameter<IRegel>("SærtjenesteSamarbeidsaktiviteter_2023"),
                            new ResolvedParameter<IRegel>("SærtjenesteLysbehandling_2024"),
                            new ResolvedParameter<IRegel>("SærtjenesteSamarbeidsaktiviteter_2024")
                )));

            // The display string SærtjenesteGruppering is also the key of a registered rule, but
            // this module does not list that rule; it lists SærtjenesteGruppering_2020. The
            // module's display string and rule keys are separate namespaces.
            container.RegisterType<IModul, Modul>("Modul 12", new InjectionConstructor("SærtjenesteGruppering", 12, new ResolvedParameter<ILogger>(), new ResolvedArrayParameter<IRegel>(
                new ResolvedParameter<IRegel>("SærtjenesteOppbyggingAvTilstandsliste_2020"),
                new ResolvedParameter<IRegel>("SærtjenesteOppbyggingAvProsedyreliste_2020"),
                new ResolvedParameter<IRegel>("SærtjenesteHReseptOppgjørsdataGruppering_2020"),
                new ResolvedParameter<IRegel>("SærtjenesteEgenskapstilordning_2020"),
                new ResolvedParameter<IRegel>("SærtjenesteHReseptOppgjørsdataOppbyggingAvTilstandsliste_2020"),
                new ResolvedParameter<IRegel>("SærtjenesteHReseptOppgjørsdataOppbyggingAvProsedyreListe_2020"),
                 new ResolvedParameter<IRegel>("SærtjenesteHReseptOppgjørsdataEgenskapstilordning_2020"),
                new ResolvedParameter<IRegel>("SærtjenesteGruppering_2020"),
                new ResolvedParameter<IRegel>("SærtjenesteTakst_2020"),
                new ResolvedParameter<IRegel>("SærtjenesteGenereringAvTilleggTilProsedyrekodeliste"),
                new ResolvedParameter<IRegel>("SærtjenesteOppbyggingAvProsedyreliste_2021"),
                new ResolvedParameter<IRegel>("SærtjenesteGenereringAvTilleggTilProsedyrekodeliste_2021"),
                new ResolvedParameter<IRegel>("SærtjenesteEgenskapstilordning_2025"),
                new ResolvedParameter<IRegel>("SærtjenesteHReseptOppgjørsdataEgenskapstilordning_2025")
                )));

            // Holds only the counting, ABF and ISF point rules for særtjeneste from 2020 on, plus
            // the 2025 ISF variant.
            container.RegisterType<IModul, Modul>("Modul 13", new InjectionConstructor("SærtjenestePoengberegning", 13, new ResolvedParameter<ILogger>(), new ResolvedArrayParameter<IRegel>(
                new ResolvedParameter<IRegel>("SærtjenesteErTellendeSærtjenesteInnenPeriode_2020"),
                new ResolvedParameter<IRegel>("SærtjenesteABFPoeng_2020"),
                new ResolvedParameter<IRegel>("SærtjenesteISFPoeng_2020"),
                new ResolvedParameter<IRegel>("SærtjenesteISFPoeng_2025")
                )));

            // From here the module numbers start again at 31. This array pairs each selection rule
            // with its construction rule, unsuffixed first and then the 2020 versions.
            container.RegisterType<IModul, Modul>("Modul 31", new InjectionConstructor("TjenesteforløpKonstruksjon", 31, new ResolvedParameter<ILogger>(), new ResolvedArrayParameter<IRegel>(
                new ResolvedParameter<IRegel>("TjenesteforløpSeleksjon"),
                new ResolvedParameter<IRegel>("TjenesteforløpKonstruksjon"),
                new ResolvedParameter<IRegel>("TjenesteforløpSeleksjon_2020"),
                new ResolvedParameter<IRegel>("TjenesteforløpKonstruksjon_2020")
                )));

            // Holds the four rules that describe a tjenesteforløp: municipality, age, duration
            // calculation and TFG duration.
            container.RegisterType<IModul, Modul>("Modul 32", new InjectionConstructor("TjenesteforløpBeskrivelse", 32, new ResolvedParameter<ILogger>(), new ResolvedArrayParameter<IRegel>(
                new ResolvedParameter<IRegel>("TjenesteforløpBostedskommune"),
                new ResolvedParameter<IRegel>("TjenesteforløpTFGGrupperingAlder"),
                new ResolvedParameter<IRegel>("TjenesteforløpBeregningVarighet"),
                new ResolvedParameter<IRegel>("TjenesteforløpTFGGrupperingVarighet")
                )));

            // Lists both grouping versions before the two code-list builders, even though the
            // builders get the lower values, 10 and 20.
            container.RegisterType<IModul, Modul>("Modul 33", new InjectionConstructor("TjenesteforløpGruppering", 33, new ResolvedParameter<ILogger>(), new ResolvedArrayParameter<IRegel>(
                new ResolvedParameter<IRegel>("TjenesteforløpGruppering"),
                new ResolvedParameter<IRegel>("TjenesteforløpGruppering_2020"),
                new ResolvedParameter<IRegel>("TjenesteforløpOppbyggingAvDiagnosekodeliste"),
                new ResolvedParameter<IRegel>("TjenesteforløpOppbyggingAvProsedyrekodeliste")
                )));

            // Ends with the _2022 and _2025 counting variants after the distribution rule. All
            // three counting versions share the value 130.
            container.RegisterType<IModul, Modul>("Modul 34", new InjectionConstructor("TjenesteforløpPoengBeregning", 34, new ResolvedParameter<ILogger>(), new ResolvedArrayParameter<IRegel>(
                new ResolvedParameter<IRegel>("TjenesteforløpTFGBasisPoeng"),
                new ResolvedParameter<IRegel>("TjenesteforløpAggregertRessursinnsats"),
                new ResolvedParameter<IRegel>("TjenesteforløpABFPoeng"),
                new ResolvedParameter<IRegel>("TjenesteforløpErTellendeISF"),
                new ResolvedParameter<IRegel>("TjenesteforløpISFBeregning"),
                new ResolvedParameter<IRegel>("TjenesteforløpErHendelseUavhengigNullstillingISF"),
                new ResolvedParameter<IRegel>("TjenesteforløpFordelingISFUnderliggendeHendelser"),
                new ResolvedParameter<IRegel>("TjenesteforløpErTellendeISF_2022"),
                new ResolvedParameter<IRegel>("TjenesteforløpErTellendeISF_2025")
                )));

            // Registered as itself with no name and no pinned constructor, so Unity chooses its
            // constructor and resolves its parameters from this container when it is resolved.
            // Placing this line last has no effect on that, because nothing is resolved inside
            // Register.
            container.RegisterType<KjørejobbDirigent>();
        }
    }
}
