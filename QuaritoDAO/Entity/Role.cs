/*
 * A named role with an identity key; users reach it through UserRole rows, which carry status and
 * dates, rather than through a direct many-to-many link.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web.Script.Serialization;

namespace QuaritoDAO.Entity
{
    [Table("Role")]
    public class Role
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Column("idRole")]
        public int IdRole { get; set; }

        [Column("nameRole")]
        [MaxLength(50)]
        public string NameRole { get; set; }

        public virtual ICollection<UserRole> Users { get; set; }
    }
}
