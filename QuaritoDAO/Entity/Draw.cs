/*
 * A bracket of matches for one tournament category, with its own identity key.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuaritoDAO.Entity
{
    [Table("Draw")]
    public class Draw
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Column("idDraw")]
        public int IdDraw { get; set; }

        /// <summary>
        /// Both ids name the same navigation and form a composite foreign key whose Order must
        /// match the key order in CategoriesInTournament.
        /// </summary>
        [Column("idTournament", Order = 0)]
        [ForeignKey("CategoriesInTournament")]
        public int IdTournament { get; set; }
        [Column("idCategory", Order = 1)]
        [ForeignKey("CategoriesInTournament")]
        public int IdCategory { get; set; }

        public virtual CategoriesInTournament CategoriesInTournament { get; set; }

        public virtual ICollection<Match> Matches { get; set; } //Matches that the draw has

    }
}
