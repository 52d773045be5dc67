/*
 * Describes a user record as a DataEntry mapped to the "User" table, with attributes pairing each
 * property with a column and, for most, a synchronization key.
 */
using System;

namespace Data
{
    [DataTable("User")]
    public class User : DataEntry
    {
        /// <summary>
        /// Being private, this constructor leaves creating instances to code inside this class or
        /// to reflection; the id is handed to DataEntry.
        /// </summary>
        private User(int id) : base(id)
        {
        }

        /// <summary>
        /// Only returns base.Id, so the inherited id can carry the "customerid" key without its own
        /// DataColumn.
        /// </summary>
        [Synchronizable("customerid", true, true)]
        public override int Id
        {
            get
            {
                return base.Id;
            }
        }

        [DataColumn("userName")]
        [Synchronizable("username", true, true)]
        public string UserName { get; set; }

        [Synchronizable("firstname", true, true)]
        [DataColumn("firstName")]
        public string FirstName { get; set; }

        [Synchronizable("lastname", true, true)]
        [DataColumn("lastName")]
        public string LastName { get; set; }

        [Synchronizable]
        [DataColumn("email")]
        public string Email { get; set; }

        [DataColumn("dexterity")]
        [Synchronizable]
        public string Dexterity { get; set; }

        [DataColumn("dateOfBirth")]
        [Synchronizable]
        public DateTime BirthDate { get; set; }
        
        /// <summary>
        /// Phone, Country and Status have columns but no Synchronizable attribute.
        /// </summary>
        [DataColumn("phone")]
        public string Phone { get; set; }

        [DataColumn("country")]
        public string Country { get; set; }

        [Synchronizable]
        [DataColumn("gender")]
        public string Gender { get; set; }

        [DataColumn("status")]
        public int Status { get; set; }
    }
}
