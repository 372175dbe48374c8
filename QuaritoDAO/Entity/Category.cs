/*
 * Maps the Category table, which combines one age band, one gender and one class through three
 * foreign keys and links categories to tournaments and enrolled players.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;
using System.Web.Script.Serialization;

namespace QuaritoDAO.Entity
{
    [Table("Category")]
	public class Category
	{
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        [Column("idCategory")]
        public int IdCategory { get; set; }

        [Column("idCategoryAge")]
        [ForeignKey("CategoryAge")]
        public int IdCategoryAge { get; set; }

        [Column("idCategoryGender")]
        [ForeignKey("CategoryGender")]
        public int IdCategoryGender { get; set; }

        [Column("idCategoryClass")]
        [ForeignKey("CategoryClass")]
        public int IdCategoryClass { get; set; }

        /// <summary>
        /// Not stored in the table, so it is null after a load unless code sets it.
        /// </summary>
        [NotMapped]
        public string Description { get; set; }

        public virtual CategoryClass CategoryClass { get; set; }

        public virtual CategoryGender CategoryGender { get; set; }

        public virtual CategoryAge CategoryAge { get; set; }
        /// <summary>
        /// ScriptIgnore stops JavaScriptSerializer from following these back-references; without
        /// it, serializing a category would walk into tournaments and players that point back to
        /// categories.
        /// </summary>
        [ScriptIgnore]
        public virtual ICollection<Tournament> Tournaments { get; set; }
        [ScriptIgnore]
        public virtual ICollection<CategoriesInTournament> Categories { get; set; }

        [ScriptIgnore]
        public virtual ICollection<EnrolledPlayers> Players { get; set; }

	}
}
