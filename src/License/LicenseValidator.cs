/*
 * Answers whether a named application is licensed, treating its stored AppInfo row as a cache for
 * up to 30 days and otherwise querying the remote licensing service with the row's customer fields
 * and two row counts from the same database. A currently valid remote answer is saved back to the
 * row.
 */
using ZenmeNex.Common.DB;
using ZenmeNex.Common.LicSvcRef;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceModel;

namespace ZenmeNex.Common.License
{
    class LicenseValidator
    {
        private readonly BaseEntities db;


        /// <summary>
        /// Age limit in days for serving the cached validity: a row refreshed 30 days ago is still
        /// answered locally, while 31 days goes remote.
        /// </summary>
        const int DaysToUpdate = 30;

        public LicenseValidator()
        {
            db = new BaseEntities();
        }

        public bool CheckLicense(string appName)
        {
            AppInfo rec = db.AppInfo.FirstOrDefault(d => d.Name.Equals(appName));

            if (rec == null)
                return false;

            // A future Updated stamp skips the cache and goes remote. ValidTo is exclusive.
            if (rec.Updated <= DateTime.Now)
            {
                if ((DateTime.Now - rec.Updated).TotalDays <= DaysToUpdate)
                    return rec.ValidFrom <= DateTime.Now && rec.ValidTo > DateTime.Now;
            }

            var numbers = GetUpvsConnectorNumbers(db.Database.Connection.ConnectionString);

            var ch = new ChannelFactory<ILicWs>(new WSHttpBinding { Security = { Mode = SecurityMode.None } }, "http://licensing.example/LicWs/LicWs.svc");
            
            // Item1 is the Outbox count and Item2 the Message count.
            var result = ch.CreateChannel().GetLicenseInfo(appName, rec.Customer, rec.CustomerIdentifier, numbers.Item1, numbers.Item2);

            if (result == null)
                return false;

            // An expired remote answer leaves the row untouched, so Updated stays stale and the
            // next call asks again.
            if (result.ValidFrom <= DateTime.Now && result.ValidTo > DateTime.Now)
            {
                rec.Updated = DateTime.Now;
                rec.ValidFrom = result.ValidFrom;
                rec.ValidTo = result.ValidTo;
                rec.Identifier = result.Identifier;

                db.SaveChanges();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns (Outbox count, Message count), or (0, 0) if connecting or either query fails;
        /// the caller still sends those zeros.
        /// </summary>
        Tuple<int, int> GetUpvsConnectorNumbers(string connString)
        {
            var rv = new Tuple<int, int>(0, 0);

            try
            {
                using (var conn = new SqlConnection(connString))
                {
                    conn.Open();

                    var inboundCnt = 0;
                    var outboundCnt = 0;

                    using (var comm = new SqlCommand("select count(*) as [Cnt] from [dbo].[Message]", conn))
                    {
                        inboundCnt = (int)comm.ExecuteScalar();
                    }

                    using (var comm = new SqlCommand("select count(*) as [Cnt] from [dbo].[Outbox]", conn))
                    {
                        outboundCnt = (int)comm.ExecuteScalar();
                    }
                    conn.Close();

                    rv = new Tuple<int, int>(outboundCnt, inboundCnt);
                }
            }
            catch (Exception)
            {
                return rv;
            }

            return rv;
        }
    }
}
