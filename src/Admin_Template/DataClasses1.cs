/*
 * Maps three tables (accounts, patients, diseases) for LINQ to SQL on the connection string named
 * "Hospital". Each of the three properties asks the context for its table when read. Login rows
 * carry a numeric type beside the user name and password, and Patient rows carry a nullable Id
 * column.
 */
using System.Configuration;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Admin_Template
{
    public class DataClasses1DataContext : DataContext
    {
        /// <summary>
        /// The connection string is looked up when each context is built, so a missing "Hospital"
        /// entry throws a NullReferenceException here, not at first query.
        /// </summary>
        public DataClasses1DataContext()
            : base(new SqlServerConnection(ConfigurationManager.ConnectionStrings["Hospital"].ConnectionString))
        {
        }

        public Table<Login> Logins => GetTable<Login>();
        public Table<Patient> Patients => GetTable<Patient>();
        public Table<Disease> Diseases => GetTable<Disease>();
    }

    [Table]
    public class Login
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int Id { get; set; }
        [Column] public string Name { get; set; }
        [Column] public string Gender { get; set; }
        [Column] public string Phone { get; set; }
        [Column] public string Uname { get; set; }
        [Column] public string Password { get; set; }
        [Column] public int? Age { get; set; }
        [Column] public int type { get; set; }
    }

    [Table]
    public class Patient
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int PId { get; set; }
        [Column] public string PatientName { get; set; }
        [Column] public string Gender { get; set; }
        [Column] public int? Age { get; set; }
        [Column] public int? Weight { get; set; }
        [Column] public int? Id { get; set; }
    }

    [Table]
    public class Disease
    {
        /// <summary>
        /// The key is not generated by the database, so every inserted Disease must have PId set by
        /// its caller.
        /// </summary>
        [Column(IsPrimaryKey = true)] public int PId { get; set; }
        [Column] public string DiseaseName { get; set; }
        [Column] public string Prescription { get; set; }
    }
}

namespace Admin_Template.HelperFunctions
{
}
