/*
 * Maps the CategoryAge table: an age band given by MinAge and MaxAge, with a description of up to
 * 20 characters, that many categories can share.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;

namespace QuaritoDAO.Entity
{
    [Table("CategoryAge")]
	public class CategoryAge
	{
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        [Column("idCategoryAge")]
        public int IdCategoryAge { get; set; }

        [Column("minAge")]
        public int MinAge { get; set; }

        [Column("maxAge")]
        public int MaxAge { get; set; }

        [Column("description")]
        [MaxLength(20)]
        public string Description { get; set; }

        public virtual ICollection<Category> Categories { get; set; }

	}
}
