/*
 * Reads categories from the database by joining each category row with its age, class and gender
 * rows. It either builds readable descriptions or finds the category that fits a player's age,
 * class and gender. Each method opens its own Connection in a using block, so calls share no state
 * and need no order. Three methods rethrow errors as a plain Exception built from
 * ExceptionTreatment details, while GetPlayerCategory rethrows the original.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using QuaritoDAO.Entity;
using QuaritoDAO.Generic;

using Utils;

namespace QuaritoDAO.Persistence
{
    public class CategoryDAO : GenericDAO<Category, int>
    {
        /// <summary>
        /// Returns every category with only IdCategory and Description filled, where Description
        /// reads gender description, age description and class, separated by commas. The joins are
        /// inner joins, so a category lacking a matching age, class or gender row is left out.
        /// </summary>
        public static List<Category> GetCategories()
        {
            try
            {
                using( var Ctx = new Connection() )
                {
                    // The nested anonymous pairs mean x.Cat.Cat.Cat is the category, x.Cat.Cat.Age
                    // its age row, x.Cat.Class its class row and x.Gen its gender row. The first
                    // ToList runs the query, so the Category objects are built in memory.
                    return Ctx.DbSetCategory.Join( Ctx.DbSetCategoryAge, Cat => Cat.IdCategoryAge, Age => Age.IdCategoryAge, ( Cat, Age ) => new { Cat, Age } )
                           .Join( Ctx.DbSetCategoryClass, Cat => Cat.Cat.IdCategoryClass, Class => Class.IdCategoryClass, ( Cat, Class ) => new { Cat, Class } )
                           .Join( Ctx.DbSetCategoryGender, Cat => Cat.Cat.Cat.IdCategoryGender, Gen => Gen.IdCategoryGender, ( Cat, Gen ) => new { Cat, Gen } )
                           .ToList().Select( x => new Category
                           {
                               IdCategory = x.Cat.Cat.Cat.IdCategory,
                               Description = x.Gen.Description + ", " + x.Cat.Cat.Age.Description + ", " + x.Cat.Class.Class
                           } ).ToList();
                }
            }
            catch( Exception ex )
            {
                // The new exception carries only the detail text as its message, with the caught
                // exception not attached as inner exception.
                throw new Exception( ExceptionTreatment.GetExceptionDetails( ex ) );
            }
        }

        /// <summary>
        /// Applies the same joins filtered to one id and builds the "gender, age, class" string in
        /// the query. The result is null when the id does not exist or any of its joined rows is
        /// missing.
        /// </summary>
        public static String GetDescript( int IdCategory )
        {
            try
            {
                using( var Ctx = new Connection() )
                {
                    return Ctx.DbSetCategory.Where( x => x.IdCategory == IdCategory ).Join( Ctx.DbSetCategoryAge, Cat => Cat.IdCategoryAge, Age => Age.IdCategoryAge, ( Cat, Age ) => new { Cat, Age } )
                           .Join( Ctx.DbSetCategoryClass, Cat => Cat.Cat.IdCategoryClass, Class => Class.IdCategoryClass, ( Cat, Class ) => new { Cat, Class } )
                           .Join( Ctx.DbSetCategoryGender, Cat => Cat.Cat.Cat.IdCategoryGender, Gen => Gen.IdCategoryGender, ( Cat, Gen ) => new { Cat, Gen } )
                           .Select( x => x.Gen.Description + ", " + x.Cat.Cat.Age.Description + ", " + x.Cat.Class.Class ).FirstOrDefault();
                }
            }
            catch( Exception ex )
            {
                throw new Exception( ExceptionTreatment.GetExceptionDetails( ex ) );
            }

        }
        /// <summary>
        /// Gives "age - class" without the gender. The gender join is still applied, so a category
        /// whose gender row is missing also yields null.
        /// </summary>
        public static String GetDescriptWithOutGender( int IdCategory )
        {
            try
            {
                using( var Ctx = new Connection() )
                {
                    return Ctx.DbSetCategory.Where( x => x.IdCategory == IdCategory ).Join( Ctx.DbSetCategoryAge, Cat => Cat.IdCategoryAge, Age => Age.IdCategoryAge, ( Cat, Age ) => new { Cat, Age } )
                           .Join( Ctx.DbSetCategoryClass, Cat => Cat.Cat.IdCategoryClass, Class => Class.IdCategoryClass, ( Cat, Class ) => new { Cat, Class } )
                           .Join( Ctx.DbSetCategoryGender, Cat => Cat.Cat.Cat.IdCategoryGender, Gen => Gen.IdCategoryGender, ( Cat, Gen ) => new { Cat, Gen } )
                           .Select( x => x.Cat.Cat.Age.Description + " - " + x.Cat.Class.Class ).FirstOrDefault();
                }
            }
            catch( Exception ex )
            {
                throw new Exception( ExceptionTreatment.GetExceptionDetails( ex ) );
            }

        }

        /// <summary>
        /// Loads all categories with their age, class and gender rows, then filters in memory.
        /// MinAge is exclusive and MaxAge inclusive: with MinAge 10 and MaxAge 12, ages 11 and 12
        /// match but 10 does not. Class and Gender are compared by exact string equality against
        /// the Class and Gender fields. The method returns the first match or null.
        /// </summary>
        public static Category GetPlayerCategory( int Age, String Class, String Gender )
        {
            try
            {
                using( var Ctx = new Connection() )
                {
                    return Ctx.DbSetCategory.Join( Ctx.DbSetCategoryAge, cat => cat.IdCategoryAge, age => age.IdCategoryAge, ( cat, age ) => new { cat, age } )
                           .Join( Ctx.DbSetCategoryClass, cat => cat.cat.IdCategoryClass, cl => cl.IdCategoryClass, ( cat, cl ) => new { cat, cl } )
                           .Join( Ctx.DbSetCategoryGender, cat => cat.cat.cat.IdCategoryGender, gen => gen.IdCategoryGender, ( cat, gen ) => new { cat, gen } )
                           .ToList().Select( q => new Category
                           {
                               IdCategory = q.cat.cat.cat.IdCategory,
                               IdCategoryAge = q.cat.cat.age.IdCategoryAge,
                               IdCategoryClass = q.cat.cl.IdCategoryClass,
                               IdCategoryGender = q.gen.IdCategoryGender,
                               CategoryAge = q.cat.cat.age,
                               CategoryClass = q.cat.cl,
                               CategoryGender = q.gen
                           } ).ToList()
                           .Where( x => x.CategoryAge.MinAge < Age && x.CategoryAge.MaxAge >= Age && x.CategoryClass.Class.Equals( Class ) && x.CategoryGender.Gender.Equals( Gender ) ).FirstOrDefault();
                }
            }
            catch( Exception )
            {

                // Rethrows the caught exception unchanged, keeping its type and stack trace.
                throw;
            }
        }
    }
}
