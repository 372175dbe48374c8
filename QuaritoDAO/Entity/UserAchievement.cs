/*
 * Maps the UserAchievements join table, which records which person unlocked which achievement and
 * on what date.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;

namespace QuaritoDAO.Entity
{
    [Table("UserAchievements")]
    public class UserAchievement
    {
        /// <summary>
        /// The key is the pair of both ids in the given Order, so a person can hold each
        /// achievement at most once.
        /// </summary>
        [Key]
        [Column("idAchievement",Order = 0)]
        [ForeignKey("Achievement")]
        public int IdAchievement { get; set; }

        [Key]
        [Column("idPerson", Order = 1)]
        [ForeignKey("Person")]
        public int IdPerson { get; set; }

        [Column("unlockDate")]
        public DateTime UnlockDate { get; set; }

        public virtual Person Person { get; set; }

        public virtual Achievement Achievement { get; set; }

    }
}
