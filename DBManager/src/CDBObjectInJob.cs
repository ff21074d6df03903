/*
 * Wraps one row of the ObjectsInJobs table, which ties a job to either an object or a folder,
 * along with a location, VSS options and an approximate size. Static methods find rows by id, or
 * by job plus object or folder id, and create new rows in the in-memory table. Instance members
 * read the row, follow its links to the job and the object, and merge the job's VSS options with
 * the row's own. Created rows are only added to the dataset, and nothing here writes them to
 * storage.
 */
using System;

namespace DBManager
{
    public class CDBObjectInJob
    {
        private readonly MainDs.ObjectsInJobsRow _row;
        private readonly CDBManager _man;

        public CDBManager DBManager
        {
            get { return _man; }
        }

        public Guid Id
        {
            get { return _row.id; }
        }

        /// <summary>
        /// Returns Guid.Empty for rows created for a folder, whose object_id is null.
        /// </summary>
        public Guid ObjectId()
        {
            if (_row.Isobject_idNull())
            {
                return Guid.Empty;
            }
            return _row.object_id;
        }

        /// <summary>
        /// Returns Guid.Empty for rows created for an object, whose folder_id is null.
        /// </summary>
        public Guid FolderId()
        {
            if (_row.Isfolder_idNull())
            {
                return Guid.Empty;
            }
            return _row.folder_id;
        }

        public Guid JobId
        {
            get { return _row.job_id; }
        }

        public long ApproxSize
        {
            get { return _row.approx_size; }
            // The setter only changes the in-memory row.
            set { _row.approx_size = value; }
        }

        public string Location
        {
            get { return _row.location; }
        }

        public CDBJob GetJob()
        {
            return CDBJob.Get(_man, this.JobId);
        }

        public CDBObject FindObject()
        {
            if (_row.Isobject_idNull())
                return null;

            // Follows the row's parent relation to the BObjects table instead of looking the
            // object up by id.
            return new CDBObject(_man, _row.BObjectsRow);
        }

        public string VssOptions
        {
            get { return _row.vss_options; }
        }

        public CVssOptions GetVssOptions()
        {
            return CVssOptions.Deserialize(_row.vss_options);
        }

        public void SetVssOptions(CVssOptions vssOptions)
        {
            _row.vss_options = CVssOptions.Serialize(vssOptions);
        }

        /// <summary>
        /// VSS is enabled only when both the job and this row enable it, the row's credentials win
        /// unless they are null, and IgnoreErrors always comes from the job. Example: job
        /// Enabled=true and IgnoreErrors=true, row Enabled=false with credentials C, gives
        /// Enabled=false, Credentials=C and IgnoreErrors=true.
        /// </summary>
        public CVssOptions GetEffectiveVssOptions()
        {
            CVssOptions globalOptions = this.GetJob().GetVssOptions();
            CVssOptions objectOptions = this.GetVssOptions();
            return new CVssOptions
                       {
                           Enabled =
                               globalOptions.Enabled
                                   ? objectOptions.Enabled
                                   : false,
                           Credentials =
                               objectOptions.Credentials == null
                                   ? globalOptions.Credentials
                                   : objectOptions.Credentials,
                           IgnoreErrors = globalOptions.IgnoreErrors
                       };
        }

        public CDBObjectInJob(CDBManager man, MainDs.ObjectsInJobsRow row)
        {
            _man = man;
            _row = row;
        }

        public static CDBObjectInJob Find(CDBManager man, Guid id)
        {
            MainDs.ObjectsInJobsRow objectRow = man.MainDS.ObjectsInJobs.FindByid(id);
            if (objectRow != null)
            {
                return new CDBObjectInJob(man, objectRow);
            }
            else
            {
                return null;
            }
        }

        public static CDBObjectInJob FindObject(CDBManager man, CDBJob job, Guid objId)
        {
            return FindObjectOrFolder(man, job, objId, true);
        }

        public static CDBObjectInJob FindFolder(CDBManager man, CDBJob job, Guid folderId)
        {
            return FindObjectOrFolder(man, job, folderId, false);
        }

        private static CDBObjectInJob FindObjectOrFolder(CDBManager man, CDBJob job, Guid id, bool searchObject)
        {
            System.Data.DataRowCollection rows = man.MainDS.ObjectsInJobs.Rows;

            foreach (MainDs.ObjectsInJobsRow row in rows)
            {
                // Deleted rows are skipped first because reading the columns of a deleted DataRow
                // throws. The null checks are needed because each row carries only one of
                // object_id or folder_id.
                if ((row.RowState != System.Data.DataRowState.Deleted) &&
                    (row.job_id == job.Id) &&
                    (searchObject && !row.Isobject_idNull() && row.object_id == id ||
                     !searchObject && !row.Isfolder_idNull() && row.folder_id == id))
                {
                    // Returns the first match in table order, so any later row with the same job
                    // and target is never reached.
                    return new CDBObjectInJob(man, row);
                }
            }

            return null;
        }

        public static CDBObjectInJob Get(CDBManager man, Guid id)
        {
            CDBObjectInJob obj = Find(man, id);
            if (obj == null)
                throw new CommonTools.CommonException("Job with id {{{0}}} not found", id.ToString());
            return obj;
        }

        public static CDBObjectInJob Create(CDBManager man, CDBJob job, Guid folderId, string location)
        {
            return Create(man, job.Id, Guid.Empty, folderId, location);
        }

        public static CDBObjectInJob FindOrCreateFolder(CDBManager man, CDBJob job, Guid folderId, string location)
        {
            CDBObjectInJob objInJob = FindFolder(man, job, folderId);
            if (objInJob != null)
            {
                return objInJob;
            }
            return Create(man, job.Id, Guid.Empty, folderId, location);
        }

        public static CDBObjectInJob Create(CDBManager man, CDBJob job, CDBObject obj, string location)
        {
            return Create(man, job.Id, obj.Id, Guid.Empty, location);
        }

        /// <summary>
        /// Sets only the non-empty one of objId and folderId, so the other column stays null and
        /// ObjectId() or FolderId() returns Guid.Empty for it. Every call makes a fresh id, so two
        /// calls for the same target yield two rows.
        /// </summary>
        private static CDBObjectInJob Create(CDBManager man, Guid jobId, Guid objId, Guid folderId, string location)
        {
            MainDs.ObjectsInJobsRow objInJobRow = man.MainDS.ObjectsInJobs.NewObjectsInJobsRow();
            objInJobRow.id = Guid.NewGuid();
            objInJobRow.job_id = jobId;
            objInJobRow.location = location;
            if (objId != Guid.Empty)
            {
                objInJobRow.object_id = objId;
            }
            if (folderId != Guid.Empty)
            {
                objInJobRow.folder_id = folderId;
            }
            // Adds the row to the in-memory table only, with no UpdateData call.
            man.MainDS.ObjectsInJobs.AddObjectsInJobsRow(objInJobRow);
            
            return new CDBObjectInJob(man, objInJobRow);
        }

        /// <summary>
        /// Created without writting into Main.mdb
        /// </summary>
        public static CDBObjectInJob FindOrCreate(CDBManager man, CDBJob job, CDBObject obj, string location)
        {
            CDBObjectInJob objInJob = null;

            // Scans every row through CDBObjectsInJobs.GetAll. The first row with this job id and
            // object id is returned; otherwise a new row is added through Create.
            foreach (CDBObjectInJob objIn in CDBObjectsInJobs.GetAll(man))
            {
                if (objIn.JobId == job.Id && objIn.ObjectId() == obj.Id)
                {
                    objInJob = objIn;
                    break;
                }
            }

            if (objInJob != null)
            {
                return objInJob;
            }
            else
            {
                return Create(man, job, obj, location);
            }
        }
    }
}
