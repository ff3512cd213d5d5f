/*
 * Links one episode, by its numeric id, to the Opphold it belongs to.
 */
namespace SYLAVEL.Model
{
    public class EpisodeOppholdKobling
    {
        public long Episode_Id { get; set; }
        public virtual Opphold Opphold { get; set; }

        public EpisodeOppholdKobling()
        {
        }

        /// <summary>
        /// Sets only the episode id; Opphold stays null until assigned.
        /// </summary>
        public EpisodeOppholdKobling(long episodeId)
        {
            Episode_Id = episodeId;
        }
    }
}
