/*
 * Career totals for one person, stored apart from the per-match Stats rows. Nothing here sums
 * those rows; the values change only when other code writes them, so any writer that saves Stats
 * must update this row itself to keep the two in step.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuaritoDAO.Entity
{
    [Table("TotalStats")]
    public class TotalStats
    {
        /// <summary>
        /// The key is also the foreign key to Person, which gives a shared-key one-to-one link: at
        /// most one totals row per person, and a person need not have one.
        /// </summary>
        [Key]
        [Column("idPerson")]
        [ForeignKey("Person")]
        public int IdPerson { get; set; }

        /// <summary>
        /// Wins, losses and tournaments won have no matching column in Stats, unlike most fields
        /// below.
        /// </summary>
        [Column("totalWins")]
        public int TotalWins { get; set; }

        [Column("totalLoses")]
        public int TotalLoses { get; set; }

        /// <summary>
        /// The fields from here to TotalDropshotErrors match Stats columns one to one, with a total
        /// prefix added to each name.
        /// </summary>
        [Column("totalPointsWon")]
        public int TotalPointsWon { get; set; }

        [Column("totalPointsLost")]
        public int TotalPointsLost { get; set; }

        [Column("totalAces")]
        public int TotalAces { get; set; }

        [Column("totalDoubleFaults")]
        public int TotalDoubleFaults { get; set; }

        [Column("totalForehandWinners")]
        public int TotalForehandWinners { get; set; }

        [Column("totalBackhandWinners")]
        public int TotalBackhandWinners { get; set; }

        [Column("totalForehandUnforcedErrors")]
        public int TotalForehandUnforcedErrors { get; set; }

        [Column("totalBackhandUnforcedErrors")]
        public int TotalBackhandUnforcedErrors { get; set; }

        [Column("totalForcedErrors")]
        public int TotalForcedErrors { get; set; }

        [Column("totalVolleyForehandWinners")]
        public int TotalVolleyForehandWinners { get; set; }

        [Column("totalVolleyBackhandWinners")]
        public int TotalVolleyBackhandWinners { get; set; }

        [Column("totalVolleyForehandUnforcedErrors")]
        public int TotalVolleyForehandUnforcedErrors { get; set; }

        [Column("totalVolleyBackhandUnforcedErrors")]
        public int TotalVolleyBackhandUnforcedErrors { get; set; }

        [Column("totalSmashWinners")]
        public int TotalSmashWinners { get; set; }

        [Column("totalSmashErrors")]
        public int TotalSmashErrors { get; set; }

        [Column("totalPointsServing")]
        public int TotalPointsServing { get; set; }

        [Column("totalPointsReceiving")]
        public int TotalPointsReceiving { get; set; }

        [Column("totalFirstServeIn")]
        public int TotalFirstServeIn { get; set; }

        [Column("totalSecondServeIn")]
        public int TotalSecondServeIn { get; set; }

        [Column("totalFirstServePointsWon")]
        public int TotalFirstServePointsWon { get; set; }

        [Column("totalSecondServePointsWon")]
        public int TotalSecondServePointsWon { get; set; }

        [Column("totalDropshotWinners")]
        public int TotalDropshotWinners { get; set; }

        [Column("totalDropshotErrors")]
        public int TotalDropshotErrors { get; set; }

        /// <summary>
        /// One games total stands in place of the three per-set game columns of Stats.
        /// </summary>
        [Column("totalGamesWon")]
        public int TotalGamesWon { get; set; }

        [Column("totalTournamentsWon")]
        public int TotalTournamentsWon { get; set; }

        /// <summary>
        /// Navigation back to the owning person, the target of the IdPerson foreign key.
        /// </summary>
        public virtual Person Person { get; set; }

    }
}
