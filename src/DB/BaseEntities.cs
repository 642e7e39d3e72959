/*
 * Entity Framework context that reads its connection string from the configuration entry named
 * BaseEntities and exposes the AppInfo table.
 */
using System.Data.Entity;

namespace ZenmeNex.Common.DB
{
    public class BaseEntities : DbContext
    {
        public BaseEntities()
            : base("name=BaseEntities")
        {
        }

        public virtual DbSet<AppInfo> AppInfo { get; set; }
    }
}
