/*
 * Maintains records keyed by PN_WCZ_CODE (PNCZTBMEntity), each of which may point by PN_NET_CODE
 * to a PNNCDTMEntity whose PN_NET_NAME01 is copied back for display. Initialize must run before
 * any other method, because it hands the caller's Trans, ZZLiveBlock and logon id to the helper
 * objects and loads data access rights. AddNew and Update pass the entity through Verify before
 * they save, and every method that returns a stored row repeats the same PN_NET_CODE lookup to
 * fill the name. Failures are reported by adding LogisticException items to the entity's
 * Exceptions list, and the entity is returned instead of an exception being thrown. The query
 * objects and _DataPermission.TABLE_NAME are shared fields that each lookup overwrites, so a
 * method sees whatever the previous step left in them.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Information;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

using Ixlelin.Entity;
using Ixlelin.UserPanel;

namespace Ixlelin.UserPanel
{
    public class UID02212JM : BLogic
    {

        /// <summary>
        /// Tag passed to every ZZTrace.Debug call in this class.
        /// </summary>
        const string ZFILE_NAME = "UID02212JM";
        const string IXLELIN_EDITION = "MIN";
        /// <summary>
        /// Working query state shared by Verify, Default, Retrieves, AddNew, Update and Delete.
        /// Each use builds a fresh CriteriaRetrieve and Condition and stores them here, so the
        /// values do not carry meaning from one call to the next.
        /// </summary>
        CriteriaRetrieve objRetrieveEntity;
        List<EntityObject> objEntityContainer;
        Condition objCondition;

        /// <summary>
        /// Supplies field defaults for Default; it is keyed by the UID_CODE set in the constructor.
        /// </summary>
        ZZDefault objDefault = new ZZDefault();
        /// <summary>
        /// Row-level filter helper. Its TABLE_NAME decides which table's rules AccessCondition,
        /// UpdateCondition and DeleteCondition apply, and the lookups in this class switch it
        /// between PNCZTBM and PNNCDTM.
        /// </summary>
        ZZDataPermission _DataPermission = new ZZDataPermission();
        /// <summary>
        /// Screen-level rights check (ACCESS, ADDNEW, UPDATE, DELETE) used at the top of each
        /// public operation.
        /// </summary>
        ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        ZZSetting _Setting = new ZZSetting();
        XConvert _Convert = new XConvert();

        public UID02212JM()
        {
            // The same code, UID02212J, is also passed to the permission checks and the SQL
            // statement in Search, so changing it here alone leaves those unchanged.
            objDefault.UID_CODE = "UID02212J";
        }

        /// <summary>
        /// Must be called after Trans, ZZLiveBlock and ZZLOGON_ID are set on this object, because
        /// it only copies their current values into the helpers and does not read them again.
        /// </summary>
        public new void Initialize()
        {
            objDefault.ZZLiveBlock = this.ZZLiveBlock;
            objDefault.Trans = this.Trans;
            objDefault.ZZLOGON_ID = this.ZZLOGON_ID;
            _Convert.ZZLiveBlock = this.ZZLiveBlock;
            _Convert.Trans = this.Trans;
            _DataPermission.ZZLiveBlock = this.ZZLiveBlock;
            _DataPermission.Trans = this.Trans;
            // TABLE_NAME must be set before DataAccessRight, because the rights are loaded for the
            // table named at the time of the call.
            _DataPermission.TABLE_NAME = "PNCZTBM";
            _DataPermission.ZZLOGON_ID = this.ZZLOGON_ID;
            _DataPermission.DataAccessRight();
            _DocsPermission.ZZLiveBlock = this.ZZLiveBlock;
            _DocsPermission.Trans = this.Trans;
            _Setting.ZZLOGON_ID = this.ZZLOGON_ID;
            _Setting.Trans = this.Trans;
        }

        /// <summary>
        /// Checks that a non-empty PN_NET_CODE names a verified PNNCDTM row visible under data
        /// permissions. If it does, the stored spelling of the code replaces the input; if not, a
        /// DataNotFd exception is added. Verify always returns the same entity, and an empty code
        /// passes without a lookup.
        /// </summary>
        public UID02212JE Verify(UID02212JE _Entity)
        {
            // Trimming changes the key that AddNew and Update later look up and save. For example,
            // " A1 " is stored as "A1".
            _Entity.PN_WCZ_CODE = _Entity.PN_WCZ_CODE.Trim();

            //...PN_NET_CODE
            if (!Util.IsNullOrEmpty(_Entity.PN_NET_CODE))
            {
                objRetrieveEntity = new CriteriaRetrieve(typeof(PNNCDTMEntity));
                // Only the first match is needed, since the code is compared for equality.
                objRetrieveEntity.Top = 1;
                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("PN_NET_CODE", _Entity.PN_NET_CODE);
                // The filter is switched to the referenced table, and it stays switched after this
                // method returns.
                _DataPermission.TABLE_NAME = "PNNCDTM";
                _DataPermission.AccessCondition(objCondition);
                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
                if (objEntityContainer.Count == 0)
                {
                    _Entity.Exceptions.Add(new LogisticException("PN_NET_CODE", "DataNotFd", _Entity.PN_NET_CODE));
                }
                else
                {
                    PNNCDTMEntity objEntity = (PNNCDTMEntity) objEntityContainer[0];
                    // A row that comes back but is not Verified is treated the same as no row at
                    // all.
                    if (objEntity.Verified)
                    {
                        _Entity.PN_NET_CODE = objEntity.PN_NET_CODE;
                    }
                    else
                    {
                        _Entity.Exceptions.Add(new LogisticException("PN_NET_CODE", "DataNotFd", _Entity.PN_NET_CODE));
                    }
                }
            }

            return _Entity;
        }

        /// <summary>
        /// Verifies each entity in order and returns a new list holding the same entity objects.
        /// Their exceptions stay on each entity, so the caller must check every item.
        /// </summary>
        public List<UID02212JE> Verify(List<UID02212JE> _Entitys)
        {
            List<UID02212JE> entitys = new List<UID02212JE>();
            foreach (UID02212JE _Entity in _Entitys)
            {
                entitys.Add(this.Verify(_Entity));
            }
            return entitys;
        }

        /// <summary>
        /// Fills each editable field through getDefault, passing the current value (which
        /// presumably lets an existing value stand). It then resolves PN_NET_CODE to its name like
        /// Verify does, but adds no exception when the lookup fails.
        /// </summary>
        public UID02212JE Default(UID02212JE _Entity)
        {
            _Entity.PN_NET_NAME01 = objDefault.getDefault("PN_NET_NAME01", _Entity.PN_NET_NAME01);
            _Entity.PN_WCZ_CODE = objDefault.getDefault("PN_WCZ_CODE", _Entity.PN_WCZ_CODE);
            _Entity.PN_WCZ_CONTEXT = objDefault.getDefault("PN_WCZ_CONTEXT", _Entity.PN_WCZ_CONTEXT);
            _Entity.PN_DATA_CODE = objDefault.getDefault("PN_DATA_CODE", _Entity.PN_DATA_CODE);
            _Entity.PN_NET_CONTEXT = objDefault.getDefault("PN_NET_CONTEXT", _Entity.PN_NET_CONTEXT);
            _Entity.PN_START_DATE = objDefault.getDefault("PN_START_DATE", _Entity.PN_START_DATE);
            _Entity.PN_FINAL_DATE = objDefault.getDefault("PN_FINAL_DATE", _Entity.PN_FINAL_DATE);
            _Entity.PN_WCZ_STATUS = objDefault.getDefault("PN_WCZ_STATUS", _Entity.PN_WCZ_STATUS);
            // PN_NET_CODE is deliberately absent from the getDefault list above, so it keeps
            // whatever the caller supplied.
            ZZTrace.Debug(ZFILE_NAME, "_Entity.PN_NET_CODE=" + _Entity.PN_NET_CODE);
            //...PN_NET_CODE
            if (!Util.IsNullOrEmpty(_Entity.PN_NET_CODE))
            {
                objRetrieveEntity = new CriteriaRetrieve(typeof(PNNCDTMEntity));
                objRetrieveEntity.Top = 1;
                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("PN_NET_CODE", _Entity.PN_NET_CODE);
                _DataPermission.TABLE_NAME = "PNNCDTM";
                _DataPermission.AccessCondition(objCondition);
                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
                ZZTrace.Debug(ZFILE_NAME, "PNNCDTM" + objEntityContainer.Count);
                if (objEntityContainer.Count > 0)
                {
                    PNNCDTMEntity objEntity = (PNNCDTMEntity)objEntityContainer[0];
                    if (objEntity.Verified)
                    {
                        _Entity.PN_NET_CODE = objEntity.PN_NET_CODE;
                        // Only a verified match overwrites the name; otherwise PN_NET_NAME01 keeps
                        // its default from above.
                        _Entity.PN_NET_NAME01 = objEntity.PN_NET_NAME01;
                    }
                }
            }
            return _Entity;
        }

        /// <summary>
        /// Applies the single-entity Default to each item and returns a new list of the same
        /// objects.
        /// </summary>
        public List<UID02212JE> Default(List<UID02212JE> _Entitys)
        {
            List<UID02212JE> entitys = new List<UID02212JE>();
            foreach (UID02212JE _Entity in _Entitys)
            {
                entitys.Add(this.Default(_Entity));
            }
            return entitys;
        }

        /// <summary>
        /// Builds a grid result for the search screen from the stored query QID02212J plus up to
        /// three filters from the event data. Rows are read positionally into a Wxf whose columns
        /// follow the query's AttributeMappings, and each row gets a PK_DATA string built from its
        /// primary key columns.
        /// </summary>
        public UID02212JE Search(XEventArgs objEventArgs, UID02212JE _Entity)
        {
            if (!this._DocsPermission.AccessRight("UID02212J", this.ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02212J", "NotAccessRight", ""));
                return _Entity;
            }

            ZZSQLStatement objSQLStatement = new ZZSQLStatement();
            objSQLStatement.Trans = Trans;
            objSQLStatement.UID_CODE = "UID02212J";
            objSQLStatement.ZZLiveBlock = this.ZZLiveBlock;
            // The row limit is one above the requested page size. For example, Top = 50 allows 51
            // rows to be read.
            objSQLStatement.Restrict = objEventArgs.Top + 1;

            objSQLStatement.Process("QID02212J");
            ZZQLite ZQLite = objSQLStatement.oZZQLite;
            // Each pair is a T key and a V key from the event data, T1 with V1 and so on, and each
            // pair is handed to AddXWhereClause in turn. Make must run after all three, because
            // SQLStatement is read only once the clauses are in place.
            ZQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
            ZQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
            ZQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);
            ZQLite.Make();

            QueryRows rows = new QueryRows(Trans);
            rows.CommandText = ZQLite.SQLStatement;
            rows.Top = objSQLStatement.Restrict;
            rows.Open();
            Wxf _Wxf = new Wxf();
            // The column declarations must sit between XDeclareStart and XDeclareFinal, before any
            // AddNew, so the grid schema matches AttributeMappings.
            _Wxf.XDeclareStart();
            foreach (AttributeMapping aMapping in ZQLite.AttributeMappings)
            {
                _Wxf.XDeclare(aMapping);
            }
            _Wxf.XDeclareFinal();

            // ZZCOLUMN is reused for every cell. getDefault reloads its metadata for the current
            // table and column, so PK_COLUMN_BIT always refers to the column being read.
            ZZCOLUMN zCOLUMN = new ZZCOLUMN();
            zCOLUMN.Trans = Trans;
            string iPK_DATA;
            object iValue;
            int i;

            while (!rows.EOF)
            {
                iPK_DATA = "";
                _Wxf.AddNew();
                i = 0;
                // Values are taken by index i, so the order of AttributeMappings must match the
                // column order of the generated SELECT.
                foreach (AttributeMapping aMapping in ZQLite.AttributeMappings)
                {
                    iValue = rows[i];
                    _Wxf[aMapping.Name] = iValue;
                    zCOLUMN.getDefault(aMapping.TableName, aMapping.ColumnName);
                    if (zCOLUMN.PK_COLUMN_BIT)
                    {
                        if (iPK_DATA != "") iPK_DATA += "|";
                        iPK_DATA += ZZGeneral.Base64Encoder(aMapping.ColumnName + "=" + iValue);
                    }
                    i += 1;
                }
                _Wxf.PK_DATA = iPK_DATA;
                // Update commits the row that AddNew started; it has to run before MoveNext so
                // that each record lands in its own grid row.
                _Wxf.Update();
                rows.MoveNext();
            }
            rows.Close();
            _Entity.Wxf = _Wxf;

            return _Entity;
        }

        /// <summary>
        /// Loads one record for form navigation. UDEF_CODE chooses the filter and sort order on
        /// PN_WCZ_CODE, the data-permission and PN_NET_CODE filters are added, and the first
        /// returned row is copied into the entity. An empty result is turned into an end-of-data
        /// exception or a silent return, depending on the mode.
        /// </summary>
        public UID02212JE Retrieves(XEventArgs objEventArgs, UID02212JE _Entity)
        {
            if (!this._DocsPermission.AccessRight("UID02212J", this.ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02212J", "NotAccessRight", ""));
                return _Entity;
            }

            CriteriaRetrieve objCriteriaRetrieve = new CriteriaRetrieve(typeof(PNCZTBMEntity));
            // Top comes from the caller, but only objEntitys[0] is used below.
            objCriteriaRetrieve.Top = objEventArgs.Top;
            objCondition = objCriteriaRetrieve.NewCondition();

            bool IsOrderByAsc;
            // The sort direction is a per-user setting, passed with "YES" as the second argument.
            // LAST and PREV invert it, so the first row returned is always the neighbour in the
            // requested direction.
            IsOrderByAsc = _Setting.getBoolean("ZZOrderByAsc", "YES");

            switch (objEventArgs.UDEF_CODE)
            {
                case "FIRST":
                    objCriteriaRetrieve.OrderBy("PN_WCZ_CODE", IsOrderByAsc);
                    break;
                case "LAST":
                    objCriteriaRetrieve.OrderBy("PN_WCZ_CODE", !IsOrderByAsc);
                    break;
                case "NEXT":
                    // NEXT starts from P_DATA when it is non-empty, and from the current
                    // PN_WCZ_CODE otherwise. For example, with an ascending sort and a current
                    // code of "B", the query becomes PN_WCZ_CODE > "B" ordered ascending, so row 0
                    // is the next code after "B".
                    if (_Entity.P_DATA == "")
                    {
                        if (IsOrderByAsc)
                        {
                            objCondition.GreaterThan("PN_WCZ_CODE", _Entity.PN_WCZ_CODE);
                        }
                        else
                        {
                            objCondition.LessThan("PN_WCZ_CODE", _Entity.PN_WCZ_CODE);
                        }
                    }
                    else
                    {
                        if (IsOrderByAsc)
                        {
                            objCondition.GreaterThan("PN_WCZ_CODE", _Entity.P_DATA);
                        }
                        else
                        {
                            objCondition.LessThan("PN_WCZ_CODE", _Entity.P_DATA);
                        }
                    }
                    objCriteriaRetrieve.OrderBy("PN_WCZ_CODE", IsOrderByAsc);
                    break;
                case "PREV":
                    // PREV mirrors NEXT but always uses PN_WCZ_CODE. With an ascending sort and
                    // current code "B", it asks for < "B" in descending order, so row 0 is the
                    // code just before "B".
                    if (!IsOrderByAsc)
                    {
                        objCondition.GreaterThan("PN_WCZ_CODE", _Entity.PN_WCZ_CODE);
                    }
                    else
                    {
                        objCondition.LessThan("PN_WCZ_CODE", _Entity.PN_WCZ_CODE);
                    }
                    objCriteriaRetrieve.OrderBy("PN_WCZ_CODE", !IsOrderByAsc);
                    break;
                case "CANCEL":
                    objCriteriaRetrieve.OrderBy("PN_WCZ_CODE", IsOrderByAsc);
                    break;
                case "LOOKUP":
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);

                    string LOOKUP_COLUMN_NAME = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
                    string LOOKUP_DATA = objEventArgs.Data["LOOKUP_DATA"];
                    // A ";" is appended before the split, so "A;B" becomes ["A","B",""] and a
                    // single "A" becomes ["A",""]. The loop runs over every entry, the trailing
                    // one included.
                    LOOKUP_COLUMN_NAME = LOOKUP_COLUMN_NAME + ";";
                    String[] ADD_WHERE_CLAUSE = LOOKUP_COLUMN_NAME.Split(';');

                    for (int i = 0; i < ADD_WHERE_CLAUSE.Length; i++)
                    {
                        string cColumnName = ADD_WHERE_CLAUSE[i];
                        Condition condition;
                        // When the event data holds more than one entry, each column's expression
                        // goes into its own nested condition created by
                        // objCondition.NewCondition(). Otherwise the expressions are applied
                        // directly to objCondition.
                        if (objEventArgs.Data.Count > 1)
                        {
                            condition = objCondition.NewCondition();
                            condition.Expression(cColumnName, LOOKUP_DATA);
                        }
                        else
                        {
                            objCondition.Expression(cColumnName, LOOKUP_DATA);
                        }
                    }

                    objCriteriaRetrieve.OrderBy("PN_WCZ_CODE", IsOrderByAsc);
                    break;
                case "ACTIVETAB":
                    // ACTIVETAB and the default case both pin the current key when one is given.
                    // With an empty key they return the first row in sort order.
                    if (_Entity.PN_WCZ_CODE != "")
                    {
                        objCondition.Equals("PN_WCZ_CODE", _Entity.PN_WCZ_CODE);
                    }
                    objCriteriaRetrieve.OrderBy("PN_WCZ_CODE", IsOrderByAsc);
                    break;
                default:
                    if (_Entity.PN_WCZ_CODE != "")
                    {
                        objCondition.Equals("PN_WCZ_CODE", _Entity.PN_WCZ_CODE);
                    }
                    objCriteriaRetrieve.OrderBy("PN_WCZ_CODE", IsOrderByAsc);
                    break;
            }

            // The permission filter uses the table name _DataPermission holds at this moment.
            // Initialize sets it to PNCZTBM, but any earlier PNNCDTM lookup on this object leaves
            // it set to PNNCDTM.
            _DataPermission.AccessCondition(objCondition);
            // A non-empty PN_NET_CODE narrows every mode, navigation included, to records with
            // that code.
            if (Util.IsNullOrEmpty(_Entity.PN_NET_CODE) == false)
                objCondition.Equals("PN_NET_CODE", _Entity.PN_NET_CODE);
            List<PNCZTBMEntity> objEntitys = Trans.RetrieveEntitys<PNCZTBMEntity>(objCriteriaRetrieve);
            ZZTrace.Debug(ZFILE_NAME, "...123456..." + "[" + objEntitys.Count);
            //...Entity Not Found.
            if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
            {
                _Entity.Exceptions.Add(new LogisticException("PN_WCZ_CODE", "DataEOF", "DataEOF"));
                return _Entity;
            }
            else if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
            {
                _Entity.Exceptions.Add(new LogisticException("PN_WCZ_CODE", "DataBOF", "DataBOF"));
                return _Entity;
            }
            else if (objEntitys.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
            {
                _Entity.Exceptions.Add(new LogisticException("PN_WCZ_CODE", "DataBlank", "DataBlank"));
                return _Entity;
            }
            else if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
            {
                //...Silent Create
            }
            else if (objEntitys.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
            {
                //...Silent Create
            }
            else if (objEntitys.Count == 0)
            {
                if (objEventArgs.UDEF_CODE == "CANCEL")
                {
                    _Entity.DATA_STATUS_CODE = "Verified";
                }
            }
            else
            {
                // Only the first row is used; how it is reached depends on the sort and filters
                // chosen above.
                PNCZTBMEntity objEntity = objEntitys[0];
                ZZTrace.IXLELIN_DEBUG_LOG = true;
                _Entity.PN_NET_CODE = objEntity.PN_NET_CODE;
                _Entity.PN_WCZ_CODE = objEntity.PN_WCZ_CODE;
                _Entity.PN_WCZ_CONTEXT = objEntity.PN_WCZ_CONTEXT;
                _Entity.PN_DATA_CODE = objEntity.PN_DATA_CODE;
                _Entity.PN_NET_CONTEXT = objEntity.PN_NET_CONTEXT;
                _Entity.PN_START_DATE = objEntity.PN_START_DATE;
                _Entity.PN_FINAL_DATE = objEntity.PN_FINAL_DATE;
                _Entity.PN_WCZ_STATUS = objEntity.PN_WCZ_STATUS;
                // Audit dates are turned into strings for display, while the security codes are
                // copied across unchanged.
                _Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
                _Entity.UZADD_USER = objEntity.ZADD_USER;
                _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
                _Entity.UZCHG_USER = objEntity.ZCHG_USER;
                _Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
                _Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
                _Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
                _Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
                _Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
                _Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;
                //...PN_NET_CODE
                ZZTrace.Debug(ZFILE_NAME, "_Entity.PN_NET_CODE=" + _Entity.PN_NET_CODE);
                // This reuses the shared objCondition field for the PNNCDTM lookup. That is safe
                // here only because the main query has already run.
                if (!Util.IsNullOrEmpty(_Entity.PN_NET_CODE))
                {
                    objRetrieveEntity = new CriteriaRetrieve(typeof(PNNCDTMEntity));
                    objRetrieveEntity.Top = 1;
                    objCondition = objRetrieveEntity.NewCondition();
                    objCondition.Equals("PN_NET_CODE", _Entity.PN_NET_CODE);
                    _DataPermission.TABLE_NAME = "PNNCDTM";
                    _DataPermission.AccessCondition(objCondition);
                    objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
                    ZZTrace.Debug(ZFILE_NAME, "PNNCDTM" + objEntityContainer.Count);
                    if (objEntityContainer.Count > 0)
                    {
                        PNNCDTMEntity objEntity1 = (PNNCDTMEntity)objEntityContainer[0];
                        if (objEntity1.Verified)
                        {
                            _Entity.PN_NET_CODE = objEntity1.PN_NET_CODE;
                            _Entity.PN_NET_NAME01 = objEntity1.PN_NET_NAME01;
                        }
                    }
                }
                // "Verified" on the screen entity tells the caller it now holds a loaded record.
                _Entity.DATA_STATUS_CODE = "Verified";
            }
            return _Entity;
        }

        /// <summary>
        /// Creates a record. The steps are the right check, Verify, a duplicate-key check, then
        /// stamping of add date, user and security codes, then the save, and finally a refresh of
        /// the display name. Any failure before the save returns early, and nothing is written.
        /// </summary>
        public UID02212JE AddNew(UID02212JE _Entity)
        {
            if (!this._DocsPermission.AccessRight("UID02212J", this.ZZLOGON_ID, "ADDNEW"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02212J", "NotAddnewRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "ADDNEW";
            // Verify trims PN_WCZ_CODE, so the duplicate check and the insert both use the trimmed
            // key.
            _Entity = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0)
                return _Entity;
            PNCZTBMEntity objEntity = new PNCZTBMEntity();
            ZZHDKeyLib _KeyLib = new ZZHDKeyLib();
            _KeyLib.Trans = Trans;
            objEntity.PN_WCZ_CODE= _Entity.PN_WCZ_CODE;
            // RetrieveEntity loads by the key set on objEntity. A Verified result means the key is
            // already taken, so DataExist is added and nothing is saved.
            Trans.RetrieveEntity(objEntity);
            if (objEntity.Verified)
            {
                _Entity.Exceptions.Add(new LogisticException("PN_WCZ_CODE", "DataExist", _Entity.PN_WCZ_CODE));
                return _Entity;
            }
            objEntity.ZADD_DATE = DateTime.Now;
            objEntity.ZADD_USER = this.ZZLOGON_ID;
            // Rights are reloaded for PNCZTBM, since Verify may have left TABLE_NAME on PNNCDTM.
            // The new row then takes the user's current security codes and right level.
            _DataPermission.TABLE_NAME = "PNCZTBM";
            _DataPermission.DataAccessRight();
            objEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
            objEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
            objEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
            objEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
            objEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
            objEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
            objEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");
            _Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
            _Entity.UZADD_USER = objEntity.ZADD_USER;
            // No change stamp is set on a new row, so UZCHG_DATE and UZCHG_USER show whatever the
            // new entity holds by default.
            _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
            _Entity.UZCHG_USER = objEntity.ZCHG_USER;
            _Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
            _Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
            _Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
            _Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
            _Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
            _Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;
            objEntity.PN_NET_CODE = _Entity.PN_NET_CODE;
            objEntity.PN_WCZ_CODE = _Entity.PN_WCZ_CODE;
            objEntity.PN_WCZ_CONTEXT = _Entity.PN_WCZ_CONTEXT;
            objEntity.PN_DATA_CODE = _Entity.PN_DATA_CODE;
            objEntity.PN_NET_CONTEXT = _Entity.PN_NET_CONTEXT;
            objEntity.PN_START_DATE = _Entity.PN_START_DATE;
            objEntity.PN_FINAL_DATE = _Entity.PN_FINAL_DATE;
            objEntity.PN_WCZ_STATUS = _Entity.PN_WCZ_STATUS;
            
            // The save happens before the name lookup, so a failed lookup cannot stop the insert.
            // The lookup only affects what is shown.
            Trans.SaveChanges(objEntity);
            //...PN_NET_CODE
            ZZTrace.Debug(ZFILE_NAME, "_Entity.PN_NET_CODE=" + _Entity.PN_NET_CODE);
            if (!Util.IsNullOrEmpty(_Entity.PN_NET_CODE))
            {
                objRetrieveEntity = new CriteriaRetrieve(typeof(PNNCDTMEntity));
                objRetrieveEntity.Top = 1;
                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("PN_NET_CODE", _Entity.PN_NET_CODE);
                _DataPermission.TABLE_NAME = "PNNCDTM";
                _DataPermission.AccessCondition(objCondition);
                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
                ZZTrace.Debug(ZFILE_NAME, "PNNCDTM" + objEntityContainer.Count);
                if (objEntityContainer.Count > 0)
                {
                    PNNCDTMEntity objEntity1 = (PNNCDTMEntity)objEntityContainer[0];
                    if (objEntity1.Verified)
                    {
                        _Entity.PN_NET_CODE = objEntity1.PN_NET_CODE;
                        _Entity.PN_NET_NAME01 = objEntity1.PN_NET_NAME01;
                    }
                }
            }
            _Entity.DATA_STATUS_CODE = "Verified";
            return _Entity;
        }

        /// <summary>
        /// Saves edits to an existing record that is visible under update permissions. The add
        /// stamp and security codes stay as stored, and only the change stamp and the editable
        /// fields are overwritten.
        /// </summary>
        public UID02212JE Update(UID02212JE _Entity)
        {
            if (!this._DocsPermission.AccessRight("UID02212J", this.ZZLOGON_ID, "UPDATE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02212J", "NotUpdateRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "UPDATE";
            // A missing key adds DataMiss but does not return yet. Verify still runs, and the
            // Exceptions.Count check below then returns with every error collected.
            if (_Entity.PN_WCZ_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("PN_WCZ_CODE", "DataMiss", ""));
            }
            _Entity = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0)
                return _Entity;

            objRetrieveEntity = new CriteriaRetrieve(typeof(PNCZTBMEntity));
            objCondition = objRetrieveEntity.NewCondition();
            objCondition.Equals("PN_WCZ_CODE", _Entity.PN_WCZ_CODE);
            _DataPermission.TABLE_NAME = "PNCZTBM";
            // UpdateCondition limits the lookup to rows the user may change. A row outside those
            // limits comes back as not found and is reported as DataNotFd.
            _DataPermission.UpdateCondition(objCondition);
            EntityObject entityObject = Trans.RetrieveEntity(objRetrieveEntity);
            if (entityObject != null)
            {
                PNCZTBMEntity objEntity = (PNCZTBMEntity)entityObject;
                if (objEntity.Verified)
                {
                    objEntity.ZCHG_DATE = DateTime.Now;
                    objEntity.ZCHG_USER = this.ZZLOGON_ID;
                    objEntity.PN_NET_CODE = _Entity.PN_NET_CODE;
                    // The key is written back with the value it was looked up by, so Update cannot
                    // rename a record.
                    objEntity.PN_WCZ_CODE = _Entity.PN_WCZ_CODE;
                    objEntity.PN_WCZ_CONTEXT = _Entity.PN_WCZ_CONTEXT;
                    objEntity.PN_DATA_CODE = _Entity.PN_DATA_CODE;
                    objEntity.PN_NET_CONTEXT = _Entity.PN_NET_CONTEXT;
                    objEntity.PN_START_DATE = _Entity.PN_START_DATE;
                    objEntity.PN_FINAL_DATE = _Entity.PN_FINAL_DATE;
                    objEntity.PN_WCZ_STATUS = _Entity.PN_WCZ_STATUS;
                    
                    Trans.SaveChanges(objEntity);
                    //...PN_NET_CODE
                    ZZTrace.Debug(ZFILE_NAME, "_Entity.PN_NET_CODE=" + _Entity.PN_NET_CODE);
                    if (!Util.IsNullOrEmpty(_Entity.PN_NET_CODE))
                    {
                        objRetrieveEntity = new CriteriaRetrieve(typeof(PNNCDTMEntity));
                        objRetrieveEntity.Top = 1;
                        objCondition = objRetrieveEntity.NewCondition();
                        objCondition.Equals("PN_NET_CODE", _Entity.PN_NET_CODE);
                        _DataPermission.TABLE_NAME = "PNNCDTM";
                        _DataPermission.AccessCondition(objCondition);
                        objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);
                        ZZTrace.Debug(ZFILE_NAME, "PNNCDTM" + objEntityContainer.Count);
                        if (objEntityContainer.Count > 0)
                        {
                            PNNCDTMEntity objEntity1 = (PNNCDTMEntity)objEntityContainer[0];
                            if (objEntity1.Verified)
                            {
                                _Entity.PN_NET_CODE = objEntity1.PN_NET_CODE;
                                _Entity.PN_NET_NAME01 = objEntity1.PN_NET_NAME01;
                            }
                        }
                    }
                    // The stored add stamp and security codes are echoed back, along with the
                    // change stamp just set, so the screen matches the saved row.
                    _Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
                    _Entity.UZADD_USER = objEntity.ZADD_USER;
                    _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
                    _Entity.UZCHG_USER = objEntity.ZCHG_USER;
                    _Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
                    _Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;
                    _Entity.DATA_STATUS_CODE = "Verified";
                }
                else
                {
                    // A returned entity that is not Verified is reported as DataNotFd, the same as
                    // when no entity is returned.
                    _Entity.Exceptions.Add(new LogisticException("PN_WCZ_CODE", "DataNotFd", ""));
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("PN_WCZ_CODE", "DataNotFd", ""));
            }
            return _Entity;
        }

        /// <summary>
        /// Deletes the record with the given PN_WCZ_CODE when the user holds the DELETE right and
        /// the row passes DeleteCondition. Unlike Update, it neither calls Verify nor trims the
        /// key, and it returns as soon as the key is found to be empty.
        /// </summary>
        public UID02212JE Delete(UID02212JE _Entity)
        {
            if (!this._DocsPermission.AccessRight("UID02212J", this.ZZLOGON_ID, "DELETE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02212J", "NotDeleteRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "DELETE";
            if (_Entity.PN_WCZ_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("PN_WCZ_CODE", "DataMiss", ""));
                return _Entity;
            }

            objRetrieveEntity = new CriteriaRetrieve(typeof(PNCZTBMEntity));
            objCondition = objRetrieveEntity.NewCondition();
            objCondition.Equals("PN_WCZ_CODE", _Entity.PN_WCZ_CODE);
            // DeleteCondition uses whatever TABLE_NAME _DataPermission currently holds, because
            // this method does not set it.
            _DataPermission.DeleteCondition(objCondition);
            EntityObject entityObject = Trans.RetrieveEntity(objRetrieveEntity);
            if (entityObject != null)
            {
                if (entityObject.Verified)
                {
                    // On success, neither DATA_STATUS_CODE nor any exception is set, so the caller
                    // recognises a delete by the Exceptions list being empty.
                    Trans.DeleteEntity(entityObject);
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("PN_WCZ_CODE", "DataNotFd", ""));
                    return _Entity;
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("PN_WCZ_CODE", "DataNotFd", ""));
            }
            return _Entity;
        }

        /// <summary>
        /// Hook for screen-specific events. It returns the entity unchanged, whatever the event
        /// arguments are.
        /// </summary>
        public UID02212JE UserDefine(XEventArgs objEventArgs, UID02212JE _Entity)
        {
            return _Entity;
        }
    }

}
