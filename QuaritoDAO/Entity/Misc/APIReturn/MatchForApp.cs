/*
 * Wraps an array of Stats rows as a single API return shape.
 */
namespace QuaritoDAO.Entity.Misc.APIReturn
{
    public class MatchForApp
    {
        public Stats[] Stats { get; set; }
    }
}
