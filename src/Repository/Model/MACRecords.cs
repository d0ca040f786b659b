/*
 * Entity mapping for rows of the MACRecords table in the daily database files. The attributes map
 * each property to the table's own column names, some of which contain spaces or a slash.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Braroro.Elvovia.TC.Omnia.InstationAdapter.Repository.Model
{

    [Table("MACRecords")]
    public class MACRecords
    {
        /// <summary>
        /// PrimKey is the table's key column; Id is only the property name.
        /// </summary>
        [Column("PrimKey")]
        [Key]
        public int Id { get; set; }

        [Column("Date/Time")]
        public DateTime DateTime { get; set; }

        [Column("MAC")]
        public string Mac { get; set; }

        [Column("COD")]
        public string Cod { get; set; }

        [Column("Class Description")]
        public string ClassDesc { get; set; }

        [Column("Direction")]
        public string Direction { get; set; }

        /// <summary>
        /// The nullable ints let rows with empty numeric cells load without failing.
        /// </summary>
        [Column("Status")]
        public int? Status { get; set; }

        [Column("RSSI")]
        public int? Rssi { get; set; }


        [Column("Antenna")]
        public int? Antenna { get; set; }


        [Column("Tag")]
        public int? Tag { get; set; }
    }
    
    
    
}
