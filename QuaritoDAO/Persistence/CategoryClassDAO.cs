/*
 * Gives CategoryClass entities the shared GenericDAO data access, keyed by int.
 */
using QuaritoDAO.Entity;
using QuaritoDAO.Generic;

namespace QuaritoDAO.Persistence
{
    public class CategoryClassDAO : GenericDAO<CategoryClass, int>
    {
    }
}
