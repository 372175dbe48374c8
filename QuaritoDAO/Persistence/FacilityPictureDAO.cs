/*
 * Finds a facility picture by its stored path, using a context opened for that single query.
 */
using System;
using System.Linq;
using QuaritoDAO.Entity;
using QuaritoDAO.Generic;
using Utils;

namespace QuaritoDAO.Persistence
{
    public class FacilityPictureDAO : GenericDAO<FacilityPicture, int>
    {
        /// <summary>
        /// Compares Path with Url through an equality test run in SQL, and returns the first hit or
        /// null when none matches.
        /// </summary>
        public static FacilityPicture FindByUrl(string Url)
        {
            try
            {
                using (Connection entities = new Connection())
                {
                    return entities.DbSetFacilityPicture.Where(x => x.Path.Equals(Url)).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }
    }
}
