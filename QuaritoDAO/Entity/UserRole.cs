/*
 * Joins a user to a role, once per pair by the composite key, with a status and a requisition
 * date.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web.Script.Serialization;

namespace QuaritoDAO.Entity
{
    [Table("UserRole")]
    public class UserRole
    {
        [Column("status")]
        public Boolean Status { get; set; } = true;

        [Key]
        [Column("idRole", Order = 0)]
        [ForeignKey("Role")]
        public int IdRole { get; set; }

        [Key]
        [Column("idUser", Order = 1)]
        [ForeignKey("User")]
        public int IdUser { get; set; }

        /// <summary>
        /// Defaults to local DateTime.Now when the object is constructed, not when it is saved; EF
        /// loading replaces it with the stored value.
        /// </summary>
        [Column("requisitionDate")]
        public DateTime RequisitionDate { get; set; } = DateTime.Now;

        [Column("isNew")]
        public Boolean IsNew { get; set; }

        [ScriptIgnore]
        public virtual User User { get; set; }

        public virtual Role Role { get; set; }
    }
}
