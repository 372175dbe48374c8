/*
 * Reads a tournament's category links, adding readable labels and single values. Each method opens
 * its own short-lived Connection. It either returns fully loaded objects or plain values, so
 * nothing depends on the context after it is disposed. Every failure, including a missing row hit
 * by FirstOrDefault, is rethrown as a new Exception holding ExceptionTreatment's details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaritoDAO.Entity;
using QuaritoDAO.Generic;
using Utils;

namespace QuaritoDAO.Persistence
{
    public class CategoriesInTournamentDAO : GenericDAO<CategoriesInTournament, int>
    {
        #region Methods

        /// <summary>
        /// Returns only categories with a matching age, class and gender row, because every join is
        /// an inner join. A category appears once for each link row it has to this tournament.
        /// </summary>
        public static List<CategoriesInTournament> FindAllById(int IdTournament)
        {
            try
            {
                using (Connection db = new Connection())
                {
                    // Each Join wraps the previous result in a new anonymous pair whose first
                    // member is named Cat. After four joins the category row sits at
                    // Cat.Cat.Cat.Cat, the age at Cat.Cat.Cat.Age, the class at Cat.Cat.Class and
                    // the gender at Cat.Gen.
                    return db.DbSetCategory
                             .Join(db.DbSetCategoryAge,
                                   Cat => Cat.IdCategoryAge,
                                   Age => Age.IdCategoryAge,
                                   (Cat, Age) => new { Cat, Age })
                             .Join(db.DbSetCategoryClass,
                                   Cat => Cat.Cat.IdCategoryClass,
                                   Class => Class.IdCategoryClass,
                                   (Cat, Class) => new { Cat, Class })
                             .Join(db.DbSetCategoryGender,
                                   Cat => Cat.Cat.Cat.IdCategoryGender,
                                   Gen => Gen.IdCategoryGender,
                                   (Cat, Gen) => new { Cat, Gen })
                             .Join(db.DbSetCategoriesInTournament,
                                   Cat => Cat.Cat.Cat.Cat.IdCategory,
                                   Cats => Cats.IdCategory,
                                   (Cat, Cats) => new { Cat, Cats }).
                             Where(x => x.Cats.IdTournament == IdTournament)
                             .ToList()
                             .Select(x => new CategoriesInTournament
                             {
                                 IdCategory = x.Cats.IdCategory,
                                 IdTournament = x.Cats.IdTournament,
                                 Prize = x.Cats.Prize,
                                 Description = x.Cat.Gen.Description + ", " + x.Cat.Cat.Cat.Age.Description + ", " + x.Cat.Cat.Class.Class,
                                 IdDraw = x.Cats.IdDraw,
                                 Over = x.Cats.Over
                             }).ToList();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }

        public static decimal GetPrizeByCategory(int IdCategory, int IdTournament)
        {
            try

            {
                using (Connection db = new Connection())
                {
                    // If no link row exists, FirstOrDefault yields null and reading Prize throws,
                    // so the caller gets the wrapped exception, not zero.
                    return db.DbSetCategoriesInTournament.Where(x => x.IdCategory == IdCategory && x.IdTournament == IdTournament)
                             .FirstOrDefault().Prize;
                }
            }

            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }

        /// <summary>
        /// Finds the category through the match's own draw; a match with no draw ends in the wrapped
        /// exception.
        /// </summary>
        public static CategoriesInTournament GetByMatch(Match Match)
        {
            try
            {
                using (Connection db = new Connection())
                {
                    // Include loads CategoriesInTournament in the same query, so the navigation is
                    // already filled when the context is disposed on return.
                    return db.DbSetDraw
                             .Include("CategoriesInTournament")
                             .Where(x => x.IdDraw == Match.IdDraw)
                             .FirstOrDefault().CategoriesInTournament;
                }
            }

            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }

        #endregion Methods
    }
}
