/*
 * Members every rule exposes: a fixed identity, a description, a sequence number and a validity
 * date range.
 */
using SYLAVEL.Logg;
using SYLAVEL.Model;
using SYLAVEL.Model.Konfigurasjon;
using System;

namespace SYLAVEL.Regler
{
	/// <summary>
	/// Grunnleggende interface for regler
	/// </summary>
	public interface IRegel
	{
		Guid Id { get; }
		string Beskrivelse { get; }
		int SekvensNummer { get; }
		DateTime GyldigFraDato { get; }
		DateTime GyldigTilDato { get; }
	}
}
