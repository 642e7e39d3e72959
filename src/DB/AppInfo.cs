/*
 * Entity Framework mapping of one row of the dbo.AppInfo table, with each property mapped to the
 * column of the same name.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ZenmeNex.Common.DB
{
    [Table("AppInfo", Schema = "dbo")]
    public class AppInfo
    {
        /// <summary>
        /// Name is the primary key, so each row needs a distinct name.
        /// </summary>
        [Key]
        public string Name { get; set; }
        public string Customer { get; set; }
        public string CustomerIdentifier { get; set; }
        public DateTime Updated { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
        public Guid Identifier { get; set; }
    }
}
