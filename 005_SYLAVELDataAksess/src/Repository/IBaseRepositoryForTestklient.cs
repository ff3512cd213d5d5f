using System;
using System.Collections.Generic;
using SYLAVEL.Logg;
using SYLAVEL.Modell;

namespace SYLAVEL.DataAksess.Repository
{
    /// <summary>
    /// Contract for a test client that wipes patient data and bulk-inserts test records; it extends
    /// IDisposable, so callers should dispose an instance, for example with a using block, once
    /// they are done with it. SlettPasientdata takes no arguments and no logger, while every Insert
    /// method takes a list of one entity type together with an ISylavelLogger that the implementation
    /// writes to. All members are synchronous and return void, so a caller gets no count of
    /// affected rows and learns of a failure only through an exception or the logger. This contract
    /// sets no order between the inserts and no rule for an empty or null list; those belong to the
    /// implementation.
    /// </summary>
    public interface IBaseRepositoryForTestklient : IDisposable
    {
        /// <summary>
        /// Slette pasientdata
        /// </summary>
        public void SlettPasientdata();
        /// <summary>
        /// Opprette pasienter
        /// </summary>
        /// <param name="pasienter"></param>
        public void InsertPasienter(List<Pasient> pasienter, ISylavelLogger logger);
        /// <summary>
        /// Opprette oppgjorsdata
        /// </summary>
        /// <param name="oppgjørsdata"></param>
        public void InsertHReseptOppgjørsdata(List<HReseptOppgjørsdata> oppgjørsdata, ISylavelLogger logger);
        /// <summary>
        /// Opprett episoder
        /// </summary>
        /// <param name="episoder"></param>
        public void InsertEpisoder(List<Episode> episoder, ISylavelLogger logger);
        /// <summary>
        /// Opprett takst
        /// </summary>
        /// <param name="takster"></param>
        public void InsertTakst(List<Takst> takster, ISylavelLogger logger);
        /// <summary>
        /// Opprett helsepersoner
        /// </summary>
        /// <param name="helsepersoner"></param>
        public void InsertHelsepersoner(List<Helseperson> helsepersoner, ISylavelLogger logger);
        /// <summary>
        /// Opprett rapporteringsenheter
        /// </summary>
        /// <param name="enheter"></param>
        public void InsertRapporteringsenheter(List<Rapporteringsenhet> enheter, ISylavelLogger logger);
        /// <summary>
        /// Opprett enheter
        /// </summary>
        /// <param name="enheter"></param>
        public void InsertEnheter(List<Enhet> enheter, ISylavelLogger logger);
        /// <summary>
        /// Opprett tidspunkter
        /// </summary>
        /// <param name="tidspunkter"></param>
        public void InsertTidspunkt(List<TidspunkEntity> tidspunkter, ISylavelLogger logger);
        /// <summary>
        /// Opprett tilstander
        /// </summary>
        /// <param name="tilstand"></param>
        public void InsertTilstander(List<Tilstand> tilstand, ISylavelLogger logger);
        /// <summary>
        /// Opprett prosedyrer
        /// </summary>
        /// <param name="prosedyrer"></param>
        public void InsertProsedyrer(List<Prosedyre> prosedyrer, ISylavelLogger logger);
        /// <summary>
        /// Opprett koder
        /// </summary>
        /// <param name="koder"></param>
        public void InsertKoder(List<KodeEntity> koder, ISylavelLogger logger);
        /// <summary>
        /// Opprett avdelingsopphold
        /// </summary>
        /// <param name="avdelingsopphold"></param>
        public void InsertAvdelingsopphold(List<Avdelingsopphold> avdelingsopphold, ISylavelLogger logger);
        /// <summary>
        /// Opprett kontakter
        /// </summary>
        /// <param name="kontakter"></param>
        public void InsertKontakt(List<Kontakt> kontakter, ISylavelLogger logger);
    }
}
