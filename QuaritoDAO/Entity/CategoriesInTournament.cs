/*
 * Links a tournament to one of its categories with a prize and a finished flag; the two ids form
 * the composite key, so a category appears once per tournament.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuaritoDAO.Entity
{
    [Table("CategoriesInTournament")]
    public class CategoriesInTournament
    {
        [Key]
        [Column("idTournament", Order = 0)]
        [ForeignKey("Tournament")]
        public int IdTournament { get; set; }

        [Key]
        [Column("idCategory", Order = 1)]
        [ForeignKey("Category")]
        public int IdCategory { get; set; }

        /// <summary>
        /// No foreign key attribute here and Draw is NotMapped, so EF never loads the draw from
        /// this id.
        /// </summary>
        [Column("idDraw")]
        public int? IdDraw { get; set; }

        [Column("prize")]
        public decimal Prize { get; set; }

        [Column("over")]
        public Boolean Over { get; set; }

        public virtual Tournament Tournament { get; set; }

        public virtual Category Category { get; set; }

        [NotMapped]
        public string Description { get; set; }

        [NotMapped]
        public Draw Draw { get; set; }
    }
}
