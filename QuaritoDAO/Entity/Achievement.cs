/*
 * Maps the Achievement table. Each row has an identity key, a name of up to 40 characters and a
 * description of up to 150.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;

namespace QuaritoDAO.Entity
{
    /// <summary>
    /// Achievement definition. Its id selects the rule in CheckUnlockment.
    /// </summary>
    [Table("Achievement")]
    public class Achievement
    {
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        [Column("idAchievement")]
        public int IdAchievement { get; set; }

        [Column("nameAchievement")]
        [MaxLength(40)]
        public string NameAchievement { get; set; }

        [Column("description")]
        [MaxLength(150)]
        public string Description { get; set; }

        /// <summary>
        /// Not stored in the table; GetAchievementsByPerson sets it true on the achievements a
        /// given person holds, so it carries per-person state on a shared definition.
        /// </summary>
        [NotMapped]
        public bool Unlocked { get; set; }

        public virtual ICollection<UserAchievement> Users { get; set; }

    }
}
