namespace SYLAVEL.ForNPRMelding
{
	/// <summary>
	/// Links an episode's internal id to the episode and patient identifiers found in the message
	/// it was read from.
	/// </summary>
	public class EpisodeTilMeldingKobling
	{
		/// <summary>
		/// Den globalt unike Id til episoden i NPR-systemet.
		/// </summary>
		public long Episode_Id { get; set; }

		/// <summary>
		/// EpisodID som kommer fra NPR-meldingen episoden er lest fra.
		/// </summary>
		public string MeldingEpisodeId { get; set; }

		/// <summary>
		/// Pasientnummer som kommer fra NPR-meldingen episoden er lest fra.
		/// </summary>
		public string Pasientnummer { get; set; }
	}
}
