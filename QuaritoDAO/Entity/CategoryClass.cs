/*
 * Maps the CategoryClass table: an identity key and a one-character class code, shared by every
 * Category that references it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;

namespace QuaritoDAO.Entity
{
    [Table("CategoryClass")]
	public class CategoryClass
	{

        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        [Column("idCategoryClass")]
        public int IdCategoryClass { get; set; }

        [Column("class")]
        [MaxLength(1)]
        public string Class { get; set; }

        public virtual ICollection<Category> Categories { get; set; }

	}
}
