/*
 * Turns stays (Opphold) into rows of an in-memory DataTable whose columns mirror the stay's
 * fields, and passes the table to the inherited LagreTabell for storage. Lagre builds the schema
 * with LagOppholdTabell and adds one row per stay through LeggTilOpphold. It calls LagreTabell
 * once in the middle of the loop, when a running counter reaches LagrePerRad, and once more after
 * the loop, then logs elapsed time and memory use. The column names set up in LagOppholdTabell are
 * the same string keys LeggTilOpphold writes to, so the two methods must be changed together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using SYLAVEL.Model;
using SYLAVEL.Logg;

namespace SYLAVEL.Støtteklient.Ado
{
    internal class OppholdAdo : AdoBase
    {
        private readonly ILogger _logger;

        /// <summary>
        /// The logger is kept for the timing and memory messages that Lagre writes.
        /// </summary>
        public OppholdAdo(ILogger logger)
        {
            this._logger = logger;
        }

        /// <summary>
        /// Each stay's Id is taken from the model as is; this class assigns no keys itself.
        /// </summary>
        internal void Lagre(IEnumerable<Opphold> oppholdsListe)
        {
            var stopwatch = Stopwatch.StartNew();
            _logger.Info("Lagrer tabell Opphold");
            using (DataTable oppholdTabell = LagOppholdTabell())
            {
                // index counts the rows added so far and is used only for the mid-loop save check.
                int index = 0;
                foreach (var opphold in oppholdsListe)
                {
                    LeggTilOpphold(oppholdTabell, opphold);
                    // index is compared before it is incremented, so the check matches while
                    // adding the row at zero-based position LagrePerRad; with LagrePerRad = 1000,
                    // that is the 1001st stay. index is never reset, so this call happens at most
                    // once per Lagre call. A list with LagrePerRad stays or fewer never triggers
                    // it.
                    if (index++ == LagrePerRad)
                    {
                        LagreTabell(oppholdTabell);
                    }
                }
                // The final save runs even when the list is empty, in which case the table has no
                // rows.
                LagreTabell(oppholdTabell);
            }

            stopwatch.Stop();
            _logger.Info("Lagringstid for Opphold: " + stopwatch.Elapsed);
            // Memory is logged after the using block, so the table has already been disposed at
            // this point.
            _logger.LogMemory("etter lagring av tabell Opphold");
        }

        #region Private methods

        /// <summary>
        /// Builds the schema with a fixed DataType per column. Values written later are converted
        /// to the column's type, and a value that cannot be converted makes the row assignment
        /// throw. Every name added here must match a key used in LeggTilOpphold, or the DataRow
        /// indexer throws ArgumentException.
        /// </summary>
        private DataTable LagOppholdTabell()
        {
            DataTable oppholdTabell = new DataTable("Opphold");
            DataColumn dcId = new DataColumn("Id")
            {
                DataType = System.Type.GetType("System.Int64")
            };
            oppholdTabell.Columns.Add(dcId);
            DataColumn dcAntallAvdelingsopphold = new DataColumn("AntallAvdelingsopphold")
            {
                DataType = System.Type.GetType("System.Int32")
            };
            oppholdTabell.Columns.Add(dcAntallAvdelingsopphold);
            DataColumn dcAntallKontakter = new DataColumn("AntallKontakter")
            {
                DataType = System.Type.GetType("System.Int32")
            };
            oppholdTabell.Columns.Add(dcAntallKontakter);
            DataColumn dcInnDatoTid = new DataColumn("InnDatoTid")
            {
                DataType = System.Type.GetType("System.DateTime")
            };
            oppholdTabell.Columns.Add(dcInnDatoTid);
            DataColumn dcUtDatoTid = new DataColumn("UtDatoTid")
            {
                DataType = System.Type.GetType("System.DateTime"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcUtDatoTid);
            DataColumn dcKommunenummer = new DataColumn("Kommunenummer")
            {
                DataType = System.Type.GetType("System.String"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcKommunenummer);
            DataColumn dcDRGGrupperingAlder = new DataColumn("DRGGrupperingAlder")
            {
                DataType = System.Type.GetType("System.Int32"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcDRGGrupperingAlder);
            DataColumn dcDRGGrupperingAvslutningsmåte = new DataColumn("DRGGrupperingAvslutningsmåte")
            {
                DataType = System.Type.GetType("System.String"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcDRGGrupperingAvslutningsmåte);
            DataColumn dcDRGGrupperingVarighet = new DataColumn("DRGGrupperingVarighet")
            {
                DataType = System.Type.GetType("System.Int32"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcDRGGrupperingVarighet);
            DataColumn dcLOSDøgnskillerForPoengberegning = new DataColumn("LOSDøgnskillerForPoengberegning")
            {
                DataType = System.Type.GetType("System.Int32"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcLOSDøgnskillerForPoengberegning);
            // LOS24TimersperioderForPoengberegning is the only decimal column in this table, so
            // fractional period counts keep their fractions.
            DataColumn dcLOS24TimersperioderForPoengberegning = new DataColumn("LOS24TimersperioderForPoengberegning")
            {
                DataType = System.Type.GetType("System.Decimal"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcLOS24TimersperioderForPoengberegning);
            // Columns ending in _Id hold only the Id of a related object, which LeggTilOpphold
            // reads from the matching reference or nullable id.
            DataColumn dcDRGBeregningResultat_Id = new DataColumn("DRGBeregningResultat_Id")
            {
                DataType = System.Type.GetType("System.Int64"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcDRGBeregningResultat_Id);
            DataColumn dcPasient_Id = new DataColumn("Pasient_Id")
            {
                DataType = System.Type.GetType("System.Int64"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcPasient_Id);
            DataColumn dcRapporteringsenhet_Id = new DataColumn("Rapporteringsenhet_Id")
            {
                DataType = System.Type.GetType("System.Int64"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcRapporteringsenhet_Id);
            DataColumn dcTjenesteforløp_Id = new DataColumn("Tjenesteforløp_Id")
            {
                DataType = System.Type.GetType("System.Int64"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcTjenesteforløp_Id);
            DataColumn dcPoeng_Id = new DataColumn("Poeng_Id")
            {
                DataType = System.Type.GetType("System.Int64"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcPoeng_Id);
            DataColumn dcFørsteTellendeEpisode_Id = new DataColumn("FørsteTellendeEpisode_Id")
            {
                DataType = System.Type.GetType("System.Int64"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcFørsteTellendeEpisode_Id);
            DataColumn dcSisteTellendeEpisode_Id = new DataColumn("SisteTellendeEpisode_Id")
            {
                DataType = System.Type.GetType("System.Int64"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcSisteTellendeEpisode_Id);
            DataColumn dcHovedepisode_Id = new DataColumn("Hovedepisode_Id")
            {
                DataType = System.Type.GetType("System.Int64"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcHovedepisode_Id);
            DataColumn dcTilSted = new DataColumn("TilSted")
            {
                DataType = System.Type.GetType("System.Int32"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcTilSted);
            DataColumn dcErSærfinansiert = new DataColumn("ErSærfinansiert")
            {
                DataType = System.Type.GetType("System.Boolean")
            };
            oppholdTabell.Columns.Add(dcErSærfinansiert);
            DataColumn dcFørsteUtskrivningsklartidspunkt = new DataColumn("FørsteUtskrivningsklartidspunkt")
            {
                DataType = System.Type.GetType("System.DateTime"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcFørsteUtskrivningsklartidspunkt);
            DataColumn dcErPHVEllerTSB = new DataColumn("ErPHVEllerTSB")
            {
                DataType = System.Type.GetType("System.Boolean")
            };
            oppholdTabell.Columns.Add(dcErPHVEllerTSB);
            DataColumn dcErLaboratorietjeneste = new DataColumn("ErLaboratorietjeneste")
            {
                DataType = System.Type.GetType("System.Boolean")
            };
            oppholdTabell.Columns.Add(dcErLaboratorietjeneste);
            DataColumn dcOmsorgsnivå = new DataColumn("Omsorgsnivå")
            {
                DataType = System.Type.GetType("System.Int32"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcOmsorgsnivå);
            DataColumn dcErUnntaksbehandlet = new DataColumn("ErUnntaksbehandlet")
            {
                DataType = System.Type.GetType("System.Boolean")
            };
            oppholdTabell.Columns.Add(dcErUnntaksbehandlet);
            DataColumn dcErUtførtAvISFGodkjentAvdeling = new DataColumn("ErUtførtAvISFGodkjentAvdeling")
            {
                DataType = System.Type.GetType("System.Boolean")
            };
            oppholdTabell.Columns.Add(dcErUtførtAvISFGodkjentAvdeling);
            // This column is named Debitor and is filled from opphold.Debitor; the variable's name
            // does not match the column.
            DataColumn dcInnEllerUtflytting = new DataColumn("Debitor")
            {
                DataType = System.Type.GetType("System.Int32"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcInnEllerUtflytting);
            DataColumn dcInnmåteHastegrad = new DataColumn("InnmåteHastegrad")
            {
                DataType = System.Type.GetType("System.Int32"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcInnmåteHastegrad);
            DataColumn dcAktivitetssted = new DataColumn("Aktivitetssted")
            {
                DataType = System.Type.GetType("System.Int32"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcAktivitetssted);
            // EOCRegler is a string column that LeggTilOpphold fills as is, or with DBNull.Value
            // when the stay has none.
            DataColumn dcEOCRegler = new DataColumn("EOCRegler")
            {
                DataType = System.Type.GetType("System.String"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcEOCRegler);
            DataColumn dcKontakttype = new DataColumn("Kontakttype")
            {
                DataType = System.Type.GetType("System.Int32"),
                AllowDBNull = true
            };
            oppholdTabell.Columns.Add(dcKontakttype);
            return oppholdTabell;
        }

        /// <summary>
        /// Adds exactly one row per call. NewRow only creates a row with this table's schema, and
        /// the row joins the table at Rows.Add at the end.
        /// </summary>
        private void LeggTilOpphold(DataTable tabell, Opphold opphold)
        {
            DataRow dr = tabell.NewRow();
            // Id is copied from the model, so stays must already carry their keys when Lagre is
            // called.
            dr["Id"] = opphold.Id;
            dr["AntallAvdelingsopphold"] = opphold.AntallAvdelingsopphold;
            dr["AntallKontakter"] = opphold.AntallKontakter;
            dr["InnDatoTid"] = opphold.InnDatoTid;
            // A nullable value is unwrapped into a boxed value or DBNull.Value. The object cast
            // gives both branches of the conditional a common type so the expression compiles.
            dr["UtDatoTid"] = opphold.UtDatoTid.HasValue ? (object)opphold.UtDatoTid.GetValueOrDefault() : DBNull.Value;
            // The object cast on DBNull.Value is what lets ?? combine a string with DBNull, and a
            // null Kommunenummer becomes a database null.
            dr["Kommunenummer"] = opphold.Kommunenummer ?? (object)DBNull.Value;
            dr["DRGGrupperingAlder"] = opphold.DRGGrupperingAlder.HasValue ? (object)opphold.DRGGrupperingAlder.GetValueOrDefault() : DBNull.Value;
            dr["DRGGrupperingAvslutningsmåte"] = opphold.DRGGrupperingAvslutningsmåte ?? (object)DBNull.Value;
            dr["DRGGrupperingVarighet"] = opphold.DRGGrupperingVarighet.HasValue ? (object)opphold.DRGGrupperingVarighet.GetValueOrDefault() : DBNull.Value;
            dr["LOSDøgnskillerForPoengberegning"] = opphold.LOSDøgnskillerForPoengberegning.HasValue ? (object)opphold.LOSDøgnskillerForPoengberegning.GetValueOrDefault() : DBNull.Value;
            dr["LOS24TimersperioderForPoengberegning"] = opphold.LOS24TimersperioderForPoengberegning.HasValue ? (object)opphold.LOS24TimersperioderForPoengberegning.GetValueOrDefault() : DBNull.Value;
            // Related objects are stored by Id, and a null reference becomes DBNull.Value.
            dr["DRGBeregningResultat_Id"] = opphold.DRGBeregningResultat != null ? (object)opphold.DRGBeregningResultat.Id : DBNull.Value;
            // Pasient and Rapporteringsenhet are dereferenced without a null check, so every stay
            // must have both set, or NullReferenceException stops the whole save.
            dr["Pasient_Id"] = opphold.Pasient.Id;
            // TjenesteforløpId is boxed without GetValueOrDefault. Boxing a nullable that has a
            // value yields the plain long, so the cell gets the same value as with the other
            // nullable columns.
            dr["Tjenesteforløp_Id"] = opphold.TjenesteforløpId.HasValue ? (object)opphold.TjenesteforløpId : DBNull.Value;
            dr["Rapporteringsenhet_Id"] = opphold.Rapporteringsenhet.Id;
            dr["Poeng_Id"] = opphold.Poeng != null ? (object)opphold.Poeng.Id : DBNull.Value;
            dr["FørsteTellendeEpisode_Id"] = opphold.FørsteTellendeEpisode != null ? (object)opphold.FørsteTellendeEpisode.Id : DBNull.Value;
            dr["SisteTellendeEpisode_Id"] = opphold.SisteTellendeEpisode != null ? (object)opphold.SisteTellendeEpisode.Id : DBNull.Value;
            dr["Hovedepisode_Id"] = opphold.Hovedepisode != null ? (object)opphold.Hovedepisode.Id : DBNull.Value;
            dr["TilSted"] = opphold.TilSted.HasValue ? (object)opphold.TilSted.GetValueOrDefault() : DBNull.Value;
            dr["ErSærfinansiert"] = opphold.ErSærfinansiert;
            dr["FørsteUtskrivningsklartidspunkt"] = opphold.FørsteUtskrivningsklartidspunkt.HasValue ? (object)opphold.FørsteUtskrivningsklartidspunkt.GetValueOrDefault() : DBNull.Value;
            dr["ErPHVEllerTSB"] = opphold.ErPHVEllerTSB;
            dr["ErLaboratorietjeneste"] = opphold.ErLaboratorietjeneste;
            // Omsorgsnivå and Debitor are assigned as is, without the HasValue branching used for
            // the neighbouring columns.
            dr["Omsorgsnivå"] = opphold.Omsorgsnivå;
            dr["ErUnntaksbehandlet"] = opphold.ErUnntaksbehandlet;
            dr["ErUtførtAvISFGodkjentAvdeling"] = opphold.ErUtførtAvISFGodkjentAvdeling;
            dr["Debitor"] = opphold.Debitor;
            dr["InnmåteHastegrad"] = opphold.InnmåteHastegrad.HasValue ? (object)opphold.InnmåteHastegrad.GetValueOrDefault() : DBNull.Value;
            dr["Aktivitetssted"] = opphold.Aktivitetssted.HasValue ? (object)opphold.Aktivitetssted.GetValueOrDefault() : DBNull.Value;
            dr["EOCRegler"] = opphold.EOCRegler ?? (object)DBNull.Value;
            dr["Kontakttype"] = opphold.Kontakttype.HasValue ? (object)opphold.Kontakttype.GetValueOrDefault() : DBNull.Value;
            // Only the row is added here; nothing is saved until Lagre calls LagreTabell.
            tabell.Rows.Add(dr);
          
        }
        #endregion
    }
}
