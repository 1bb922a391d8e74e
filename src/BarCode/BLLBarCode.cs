/*
 * Client-side wrapper for the barcode and printing screens. Each method builds a RequestPacket,
 * sends it through a server caller and unpacks the ResponsePacket into a DataSet, DataTable, byte
 * array, string or the raw State. Most methods use a caller built from AppUtil.CurrentRentId and
 * AppUtil.BarCodeSoaUrl. The login and version methods use DataCenterServerCaller instead. The two
 * CheckUserByToken overloads write the shared AppUtil rent id, chain id, user id and user code, so
 * they must succeed before the tenant-scoped calls send meaningful ids. Failure handling differs
 * from method to method (null, the raw State, -1 or an exception), so each caller has to follow
 * the contract of the method it uses.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using Zenberex.BelreMex.Contract.Data;
using BarCode.Util;
using System.IO;
using System.Configuration;
using System.Collections;
using XFrame.Util;
using XFrame.Data;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Collections.Concurrent;
using System.Xml;
using XFrame.Json;

namespace BarCode
{
    /// <summary>
    /// Has no fields; methods read AppUtil values at the moment they are called, so an instance
    /// holds no state and a change made by CheckUserByToken is seen by the next call on any
    /// instance.
    /// </summary>
    public class BLLBarCode
    {
        /// <summary>
        /// Passes typeID, strWhere, groupBy and orderBy to the server unchanged and pages with
        /// Pager (defaults: page 1, 9999 rows). It returns the "ds" DataSet only when State is
        /// exactly 1. Any other State returns null, so callers must null-check. The `as` cast also
        /// yields null when the item is not a DataSet.
        /// </summary>
        public DataSet GetBarCodeMasterInFo(string typeID, string strWhere, string groupBy = "", int pageIndex = 1, int pageSize = 9999, string orderBy = "")
        {
            // A new caller is built on every call, so a BarCodeSoaUrl or rent id saved in between
            // is picked up without recreating this object.
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("GetBarCodeMaster");
            request.SetParameter("typeid", typeID);
            request.SetParameter("strwhere", strWhere);
            request.SetParameter("groupBy", groupBy);
            request.SetParameter("orderBy", orderBy);
            request.Pager.PageIndex = pageIndex;
            request.Pager.PageSize = pageSize;
            ResponsePacket response = callServer.Entrance(request);
            if (response.State != 1)
            {
                return null;
            }
            return response.GetResultItemValue("ds") as DataSet;
        }

        /// <summary>
        /// Works like GetBarCodeMasterInFo, but the optional parameters run orderBy before groupBy,
        /// the reverse of the master method. Positional callers must follow each signature
        /// separately. The default page size here is 99999.
        /// </summary>
        public DataSet GetBarCodeDetailInFo(string TypeID, string StrWhere,string orderBy = "", string groupBy="",int pageIndex = 1,int pageSize=99999)
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("GetBarCodeDetail");
            request.SetParameter("typeid", TypeID);
            request.SetParameter("strwhere", StrWhere);
            request.SetParameter("groupBy", groupBy);
            request.SetParameter("orderBy", orderBy);
            request.Pager.PageIndex = pageIndex;
            request.Pager.PageSize = pageSize;
            ResponsePacket response = callServer.Entrance(request);

            // Only State 1 counts as success; a positive State other than 1 also produces null.
            if (response.State != 1)
            {
                return null;
            }
            return response.GetResultItemValue("ds") as DataSet;
        }

        /// <summary>
        /// Sends the given user code together with the current rent and chain ids. It returns the
        /// "dt" table only when State is 1, otherwise null.
        /// </summary>
        public DataTable GetBindsChainInFo(string UserCode)
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("XtChainAction.GetUserChains");
            request.SetParameter("code", UserCode);
            request.SetParameter("rentId", AppUtil.CurrentRentId);
            request.SetParameter("chainId", AppUtil.CurrentChainId);

            ResponsePacket response = callServer.Entrance(request);

            if (response.State == 1)
            {
                return response.GetResultItemValue("dt") as DataTable;
            }

            return null;
        }

        /// <summary>
        /// Version 3 is set on the request, as in the other PrintAction updates. The details and
        /// batch-code strings go out as given, and the raw State is returned without
        /// interpretation, so the caller decides what counts as success.
        /// </summary>
        public int UpdatePrintNumByPP(string details, string jsonBatchCode)
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("PrintAction.UpdatePrintNumByPP");
            request.Version = 3;
            request.SetParameter("rentId", AppUtil.CurrentRentId);
            request.SetParameter("chainId", AppUtil.CurrentChainId);
            request.SetParameter("details", details);
            request.SetParameter("jsonBatchCode", jsonBatchCode);
            ResponsePacket response = callServer.Entrance(request);

            return response.State;
        }

        /// <summary>
        /// Uses the PrintAction.UpdatePrintNum action rather than the ByPP variant and carries an
        /// orderType instead of batch codes. The return value is the raw State.
        /// </summary>
        public int UpdatePrintNumFor(string details, string orderType)
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("PrintAction.UpdatePrintNum");
            request.Version = 3;
            request.SetParameter("rentId", AppUtil.CurrentRentId);
            request.SetParameter("chainId", AppUtil.CurrentChainId);
            request.SetParameter("details", details);
            request.SetParameter("orderType", orderType);

            ResponsePacket response = callServer.Entrance(request);

            return response.State;
        }
        /// <summary>
        /// Sends the same action as UpdatePrintNumByPP but puts the batch codes under the key
        /// "jsonBatchCodeforProduct" instead of "jsonBatchCode". The key name is the only
        /// difference between the two requests.
        /// </summary>
        public int UpdatePrintNumByPPProduct(string details, string jsonBatchCode)
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("PrintAction.UpdatePrintNumByPP");
            request.Version = 3;
            request.SetParameter("rentId", AppUtil.CurrentRentId);
            request.SetParameter("chainId", AppUtil.CurrentChainId);
            request.SetParameter("details", details);
            request.SetParameter("jsonBatchCodeforProduct", jsonBatchCode);
            ResponsePacket response = callServer.Entrance(request);

            return response.State;
        }

        /// <summary>
        /// Sends the user name and password exactly as passed. State is not checked, so the result
        /// is whatever the "table" item holds, or null when that item is not a DataTable.
        /// </summary>
        public DataTable CheckUser(string UserName, string UserPassWord)
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("GetLoginCheck");
            request.SetParameter("username", UserName);
            request.SetParameter("userpasscode", UserPassWord);
            ResponsePacket response = callServer.Entrance(request);

            return response.GetResultItemValue("table") as DataTable;
        }

        /// <summary>
        /// Looks up print styles by bill type for the current rent and chain. State is not checked,
        /// so a failed call surfaces only as a null or empty result.
        /// </summary>
        public DataTable GetReportStyle(string billType)
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("PrintAction.GetPrintStyle");
            request.SetParameter("bill_type", billType);
            request.SetParameter("rentid", AppUtil.CurrentRentId);
            request.SetParameter("chainid", AppUtil.CurrentChainId);
            ResponsePacket response = callServer.Entrance(request);
            return response.GetResultItemValue("report_style") as DataTable;
        }

        /// <summary>
        /// Success here is any positive State, not just 1. The result is a fresh DataSet holding
        /// only the tables the server returned, renamed "payment" and "route" so callers can index
        /// them by name. For example, a response with just a route table gives a one-table DataSet
        /// whose only table is "route". A State of 0 or below returns null.
        /// </summary>
        public DataSet GetPaymentAndRoute()
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("BarCodeAction.GetPaymentAndRoute");
            request.SetParameter("rentid", AppUtil.CurrentRentId);
            request.SetParameter("chainid", AppUtil.CurrentChainId);
            ResponsePacket response = callServer.Entrance(request);
            if (response.State > 0)
            {
                DataSet Payment_ds = new DataSet();

                if (response.GetResultItemValue("payment") != null)
                {
                    DataTable Payment_dt = response.GetResultItemValue("payment") as DataTable;
                    Payment_dt.TableName = "payment";
                    // DataSet.Tables.Add requires that the table not already belong to another
                    // DataSet.
                    Payment_ds.Tables.Add(Payment_dt);
                }
                if (response.GetResultItemValue("route") != null)
                {
                    DataTable Route_dt = response.GetResultItemValue("route") as DataTable;
                    Route_dt.TableName = "route";
                    Payment_ds.Tables.Add(Route_dt);
                }
                return Payment_ds;
            }
            return null;
        }

        /// <summary>
        /// Goes to the data-center caller instead of the ERP endpoint. It sends the data-center
        /// user id and passes the current rent id under "noRentId". The page is fixed at 1 with
        /// 1000 rows. State is not checked.
        /// </summary>
        public DataTable GetMyCompanys()
        {
            DataCenterServerCaller callServer = new DataCenterServerCaller();
            RequestPacket request = new RequestPacket("CompanyAction.GetMyCompanys");
            request.SetParameter("dcUserId", AppUtil.DcsUserId);
            request.SetParameter("noRentId", AppUtil.CurrentRentId);
            request.Pager.PageIndex = 1;
            request.Pager.PageSize = 1000;
            ResponsePacket response = callServer.Entrance(request);
            return response.GetResultItemValue("dt") as DataTable;
        }

        /// <summary>
        /// Sends AppUtil.LocalToken together with the given xid and returns the whole response, so
        /// the caller reads State and any result items itself.
        /// </summary>
        public ResponsePacket GetLoginedCompanyInfoWithToken(int xid)
        {
            DataCenterServerCaller callServer = new DataCenterServerCaller();
            RequestPacket request = new RequestPacket("UserCrenterAction.GetLoginedCompanyInfoWithToken");
            request.SetParameter("token", AppUtil.LocalToken);
            request.SetParameter("xid", xid);
            ResponsePacket response = callServer.Entrance(request);
            return response;
        }

        /// <summary>
        /// Validates a print-login token against the data center. When State is 0 or below it
        /// returns 0 and leaves AppUtil untouched. On success it overwrites the session values and
        /// returns 1, so every later tenant-scoped call in this class runs as the user the token
        /// belongs to.
        /// </summary>
        public int CheckUserByToken(string token, string chainid)
        {
            DataCenterServerCaller callServer = new DataCenterServerCaller();
            RequestPacket request = new RequestPacket("GetLoginedUserByTokenForPrint");
            request.ShardId = 1;//指向数据中心
            request.SetParameter("token", token);
            ResponsePacket response = callServer.Entrance(request);
            if (response.State <= 0)
            {
                return 0;
            }
            // The rent id comes from the server response while the chain id comes from the
            // argument. The two are never cross-checked.
            AppUtil.CurrentRentId = _c.ToInt(response.GetResultItemValue("rentid"));
            AppUtil.CurrentChainId = _c.ToInt(chainid);
            AppUtil.DcsUserId = _c.ToInt(response.GetResultItemValue("id"));
            AppUtil.CurrentUserCode = _c.IfNull(response.GetResultItemValue("code"));
            string soaUrl = _c.IfNull(response.GetResultItemValue("soa_url"));

            // Both persisted settings depend on a non-empty soa_url. A response without one still
            // logs the user in, but neither the URL nor the token is saved.
            if (_v.IsNotEmpty(soaUrl))
            {
                // The server URL is persisted only when the use.local app setting converts to 0.
                // For example, with use.local set to "1" the stored BarCode.SOA.URL is kept, while
                // LoginToken is still saved.
                if (_c.ToInt(ConfigurationManager.AppSettings["use.local"]) == 0)
                {
                    AppUtil.SaveConfig("BarCode.SOA.URL", soaUrl);
                }
                AppUtil.SaveConfig("LoginToken", token);
            }
            return 1;
        }

        /// <summary>
        /// Same flow as the two-argument overload, but it uses the barcode login action and also
        /// sends rentid and chainid to the server. CurrentRentId is still taken from the response
        /// rather than from the rentid argument.
        /// </summary>
        public int CheckUserByToken(string token, string rentid, string chainid)
        {
            DataCenterServerCaller callServer = new DataCenterServerCaller();
            RequestPacket request = new RequestPacket("GetLoginedUserByTokenForBarCode");
            request.ShardId = 1;//指向数据中心
            request.SetParameter("token", token);
            request.SetParameter("rentid", rentid);
            request.SetParameter("chainid", chainid);
            ResponsePacket response = callServer.Entrance(request);
            if (response.State <= 0)
            {
                return 0;
            }
            // Session values are written before any config is saved, so a failure in SaveConfig
            // still leaves the new session in place.
            AppUtil.CurrentRentId = _c.ToInt(response.GetResultItemValue("rentid"));
            AppUtil.CurrentChainId = _c.ToInt(chainid);
            AppUtil.DcsUserId = _c.ToInt(response.GetResultItemValue("id"));
            AppUtil.CurrentUserCode = _c.IfNull(response.GetResultItemValue("code"));
            string soaUrl = _c.IfNull(response.GetResultItemValue("soa_url"));

            if (_v.IsNotEmpty(soaUrl))
            {
                if (_c.ToInt(ConfigurationManager.AppSettings["use.local"]) == 0)
                {
                    AppUtil.SaveConfig("BarCode.SOA.URL", soaUrl);
                }
                AppUtil.SaveConfig("LoginToken", token);
            }
            return 1;
        }

        /// <summary>
        /// Compares the version stored in the local update.xml with the version the data center
        /// reports. It returns three strings: [0] is "Y" when they differ and "N" when they match,
        /// [1] is the server version and [2] is the download url.
        /// </summary>
        public string[] checkUpdate(string LoadFile)
        {
            try
            {
                string[] Responsestr = new string[3];
                string FilePath = LoadFile.Trim() + "\\config\\update.xml";
                if (LoadFile.EndsWith("\\"))
                {
                    FilePath = LoadFile.Trim() + "config\\update.xml";
                }
                string localVersion = string.Empty;
                string serverVersion = string.Empty;
                string WebUrl = string.Empty;
                XmlDocument doc = new XmlDocument();
                doc.Load(FilePath);
                // Reads the direct children of the root "Update" element and keeps the text of the
                // one named "Verson". If several match, the last one wins. If none match, the
                // local version stays empty.
                XmlNode list = doc.SelectSingleNode("Update");
                foreach (XmlNode node in list)
                {
                    if (node.Name == "Verson")
                    {
                        localVersion = node.InnerText.Trim();
                    }
                }
                DataCenterServerCaller callServer = new DataCenterServerCaller();
                RequestPacket request = new RequestPacket("BelreMexAdminAction.GetPrintVersion");
                request.ShardId = 1;//指向数据中心
                ResponsePacket response = callServer.Entrance(request);
                // When State is not 1, serverVersion and WebUrl stay empty. The comparison then
                // yields "Y" with an empty version and url, unless the local version is also
                // empty.
                if (response.State == 1)
                {
                    serverVersion = _c.IfNull(response.GetResultItemValue("version"));
                    WebUrl = _c.IfNull(response.GetResultItemValue("url"));
                }
                // This checks only equality after trimming and ignoring case, not ordering.
                // "1.2.0" versus "1.2.0 " gives "N", while a server version older than the local
                // one still gives "Y".
                if (serverVersion.Trim().Equals(localVersion.Trim(), StringComparison.CurrentCultureIgnoreCase))
                {
                    Responsestr[0] = "N";
                }
                else
                {
                    Responsestr[0] = "Y";
                }
                Responsestr[1] = serverVersion;
                Responsestr[2] = WebUrl;
                return Responsestr;
            }
            catch (Exception)
            {
                // Any failure in this method, such as a missing file, malformed XML or a server
                // call that throws, is replaced by this one generic message. Callers see neither
                // the original exception type nor its text.
                throw new Exception("更新出现错误，请确认网络连接无误后重试！");
            }
        }

        /// <summary>
        /// Builds autocomplete items for a text box. The tag selects the server action and the
        /// column to search, and the tag comparison ignores case. Each result row whose display
        /// column is non-empty becomes a ValueItem whose DisplayText is the trimmed column value
        /// and whose ObjValue is the whole DataRow. An unknown tag returns an empty list without
        /// calling the server. A null tag or keyword throws before any request is sent.
        /// </summary>
        public static ArrayList BindTextList(string tag, string keyword, int pageIndex = 1)
        {
            var items = new ArrayList();
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            // One request is shared by every branch: the action is filled in later, and the rent
            // and chain ids set here go out with whichever branch runs.
            RequestPacket request = new RequestPacket("");
            // The Pager always asks for page 1 of 20 rows. The pageIndex argument reaches the
            // server only as a separate "pageIndex" parameter in the SUGGEST branches.
            request.Pager = new Pager() { PageIndex = 1, PageSize = 20 };
            request.Version = 3;//使用分库查询
            request.SetParameter("rentid", AppUtil.CurrentRentId);
            request.SetParameter("chainid", AppUtil.CurrentChainId);

            if (tag.Equals("PRODNAME", StringComparison.CurrentCultureIgnoreCase))
            {
                // The product-search branches differ only in the column name. It is sent as
                // "filed", built into sortProp as "length(column)", and read back from the same
                // column of each row.
                request.Action = "ProductsAction.SearchProductsForPrint";
                request.SetParameter("filed", "name");
                request.SetParameter("keyword", keyword.Trim());
                request.SetParameter("sortProp", "length(name)");
                ResponsePacket response = callServer.Entrance(request);
                // Only a positive State produces items; otherwise the list stays empty and no
                // error is reported.
                if (response.State > 0)
                {
                    DataTable dt = response.GetResultItemValue("table") as DataTable;
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (!string.IsNullOrEmpty(_c.IfNull(dr["name"])))
                        {
                            ValueItem item = new ValueItem();
                            item.DisplayText = _c.IfNull(dr["name"]).Trim();
                            item.ObjValue = dr;
                            items.Add(item);
                        }
                    }
                }
            }
            else if (tag.Equals("CODE", StringComparison.CurrentCultureIgnoreCase))
            {
                request.Action = "ProductsAction.SearchProductsForPrint";
                request.SetParameter("filed", "code");
                request.SetParameter("keyword", keyword.Trim());
                request.SetParameter("sortProp", "length(code)");
                ResponsePacket response = callServer.Entrance(request);
                if (response.State > 0)
                {
                    DataTable dt = response.GetResultItemValue("table") as DataTable;
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (!string.IsNullOrEmpty(_c.IfNull(dr["code"])))
                        {
                            ValueItem item = new ValueItem();
                            item.DisplayText = _c.IfNull(dr["code"]).Trim();
                            item.ObjValue = dr;
                            items.Add(item);
                        }
                    }
                }
            }
            else if (tag.Equals("SUPPLYNAME", StringComparison.CurrentCultureIgnoreCase))
            {
                request.Action = "ProductsAction.SearchProductsForPrint";
                request.SetParameter("filed", "supplyname");
                request.SetParameter("keyword", keyword.Trim());
                request.SetParameter("sortProp", "length(supplyname)");
                ResponsePacket response = callServer.Entrance(request);
                if (response.State > 0)
                {
                    DataTable dt = response.GetResultItemValue("table") as DataTable;
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Unlike the request field "supplyname", the row is read with the
                        // upper-case column name. DataRow lookup by name falls back to a
                        // case-insensitive match when no column has exactly that name.
                        if (!string.IsNullOrEmpty(_c.IfNull(dr["SUPPLYNAME"])))
                        {
                            ValueItem item = new ValueItem();
                            item.DisplayText = _c.IfNull(dr["SUPPLYNAME"]).Trim();
                            item.ObjValue = dr;
                            items.Add(item);
                        }
                    }
                }
            }
            else if (tag.Equals("ADRESS", StringComparison.CurrentCultureIgnoreCase))
            {
                request.Action = "ProductsAction.SearchProductsForPrint";
                request.SetParameter("filed", "addressname");
                request.SetParameter("keyword", keyword.Trim());
                request.SetParameter("sortProp", "length(addressname)");
                ResponsePacket response = callServer.Entrance(request);
                if (response.State > 0)
                {
                    DataTable dt = response.GetResultItemValue("table") as DataTable;
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (!string.IsNullOrEmpty(_c.IfNull(dr["addressname"])))
                        {
                            ValueItem item = new ValueItem();
                            item.DisplayText = _c.IfNull(dr["addressname"]).Trim();
                            item.ObjValue = dr;
                            items.Add(item);
                        }
                    }
                }
            }
            else if (tag.Equals("DRAWINGNO", StringComparison.CurrentCultureIgnoreCase))
            {
                request.Action = "ProductsAction.SearchProductsForPrint";
                request.SetParameter("filed", "drawingno");
                request.SetParameter("keyword", keyword.Trim());
                request.SetParameter("sortProp", "length(drawingno)");
                ResponsePacket response = callServer.Entrance(request);
                if (response.State > 0)
                {
                    DataTable dt = response.GetResultItemValue("table") as DataTable;
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (!string.IsNullOrEmpty(_c.IfNull(dr["drawingno"])))
                        {
                            ValueItem item = new ValueItem();
                            item.DisplayText = _c.IfNull(dr["drawingno"]).Trim();
                            item.ObjValue = dr;
                            items.Add(item);
                        }
                    }
                }
            }
            else if (tag.Equals("FITCARNAME", StringComparison.CurrentCultureIgnoreCase))
            {
                request.Action = "ProductsAction.SearchProductsForPrint";
                request.SetParameter("filed", "fitcarname");
                request.SetParameter("keyword", keyword.Trim());
                request.SetParameter("sortProp", "length(fitcarname)");
                ResponsePacket response = callServer.Entrance(request);
                if (response.State > 0)
                {
                    DataTable dt = response.GetResultItemValue("table") as DataTable;
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (!string.IsNullOrEmpty(_c.IfNull(dr["fitcarname"])))
                        {
                            ValueItem item = new ValueItem();
                            item.DisplayText = _c.IfNull(dr["fitcarname"]).Trim();
                            item.ObjValue = dr;
                            items.Add(item);
                        }
                    }
                }
            }
            else if (tag.Equals("SUGGESTSUPPLYNAME", StringComparison.CurrentCultureIgnoreCase))
            {
                // The suggestion branches call GetSuggestData, pass pageIndex, and always sort by
                // and display the "name" column, whatever field was requested.
                request.Action = "ProductsAction.GetSuggestData";
                request.SetParameter("filed", "suggestsupplyname");
                request.SetParameter("keyword", keyword.Trim());
                request.SetParameter("pageIndex", pageIndex);
                request.SetParameter("sortProp", "length(name)");
                ResponsePacket response = callServer.Entrance(request);
                if (response.State > 0)
                {
                    DataTable dt = response.GetResultItemValue("table") as DataTable;
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (!string.IsNullOrEmpty(_c.IfNull(dr["name"])))
                        {
                            ValueItem item = new ValueItem();
                            item.DisplayText = _c.IfNull(dr["name"]).Trim();
                            item.ObjValue = dr;
                            items.Add(item);
                        }
                    }
                }
            }
            else if (tag.Equals("SUGGESTCUSTOMERNAME", StringComparison.CurrentCultureIgnoreCase))
            {
                request.Action = "ProductsAction.GetSuggestData";
                request.SetParameter("filed", "suggestcustomername");
                request.SetParameter("keyword", keyword.Trim());
                request.SetParameter("pageIndex", pageIndex);
                request.SetParameter("sortProp", "length(name)");
                ResponsePacket response = callServer.Entrance(request);
                if (response.State > 0)
                {
                    DataTable dt = response.GetResultItemValue("table") as DataTable;
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (!string.IsNullOrEmpty(_c.IfNull(dr["name"])))
                        {
                            ValueItem item = new ValueItem();
                            item.DisplayText = _c.IfNull(dr["name"]).Trim();
                            item.ObjValue = dr;
                            items.Add(item);
                        }
                    }
                }
            }
            else if (tag.Equals("SUGGESTADDRESSNAME", StringComparison.CurrentCultureIgnoreCase))
            {
                request.Action = "ProductsAction.GetSuggestData";
                request.SetParameter("filed", "suggestaddressname");
                request.SetParameter("keyword", keyword.Trim());
                request.SetParameter("pageIndex", pageIndex);
                request.SetParameter("sortProp", "length(name)");
                ResponsePacket response = callServer.Entrance(request);
                if (response.State > 0)
                {
                    DataTable dt = response.GetResultItemValue("table") as DataTable;
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (!string.IsNullOrEmpty(_c.IfNull(dr["name"])))
                        {
                            ValueItem item = new ValueItem();
                            item.DisplayText = _c.IfNull(dr["name"]).Trim();
                            item.ObjValue = dr;
                            items.Add(item);
                        }
                    }
                }
            }
            else if (tag.Equals("SUGGESTPRODUCTNAME", StringComparison.CurrentCultureIgnoreCase))
            {
                request.Action = "ProductsAction.GetSuggestData";
                request.SetParameter("filed", "suggestproductname");
                request.SetParameter("keyword", keyword.Trim());
                request.SetParameter("pageIndex", pageIndex);
                request.SetParameter("sortProp", "length(name)");
                ResponsePacket response = callServer.Entrance(request);
                if (response.State > 0)
                {
                    DataTable dt = response.GetResultItemValue("table") as DataTable;
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (!string.IsNullOrEmpty(_c.IfNull(dr["name"])))
                        {
                            ValueItem item = new ValueItem();
                            item.DisplayText = _c.IfNull(dr["name"]).Trim();
                            item.ObjValue = dr;
                            items.Add(item);
                        }
                    }
                }
            }
            else if (tag.Equals("SUGGESTFITCARNAME", StringComparison.CurrentCultureIgnoreCase))
            {
                request.Action = "ProductsAction.GetSuggestData";
                request.SetParameter("filed", "suggestfitcarname");
                request.SetParameter("keyword", keyword.Trim());
                request.SetParameter("pageIndex", pageIndex);
                request.SetParameter("sortProp", "length(name)");
                ResponsePacket response = callServer.Entrance(request);
                if (response.State > 0)
                {
                    DataTable dt = response.GetResultItemValue("table") as DataTable;
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (!string.IsNullOrEmpty(_c.IfNull(dr["name"])))
                        {
                            ValueItem item = new ValueItem();
                            item.DisplayText = _c.IfNull(dr["name"]).Trim();
                            item.ObjValue = dr;
                            items.Add(item);
                        }
                    }
                }
            }
            else if (tag.Equals("SUGGESTUSERSNAME", StringComparison.CurrentCultureIgnoreCase))
            {
                request.Action = "ProductsAction.GetSuggestData";
                request.SetParameter("filed", "suggestusersname");
                request.SetParameter("keyword", keyword.Trim());
                request.SetParameter("pageIndex", pageIndex);
                request.SetParameter("sortProp", "length(name)");
                ResponsePacket response = callServer.Entrance(request);
                if (response.State > 0)
                {
                    DataTable dt = response.GetResultItemValue("table") as DataTable;
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (!string.IsNullOrEmpty(_c.IfNull(dr["name"])))
                        {
                            ValueItem item = new ValueItem();
                            item.DisplayText = _c.IfNull(dr["name"]).Trim();
                            item.ObjValue = dr;
                            items.Add(item);
                        }
                    }
                }
            }
            else if (tag.Equals("MYBRANDS", StringComparison.CurrentCultureIgnoreCase))
            {
                // The brand lookup sends the keyword as "name" rather than "filed"/"keyword" and
                // replaces the Pager to ask for 10 rows.
                request.Action = "ProductsAction.GetProductMyBrands";
                request.SetParameter("name", keyword.Trim());
                request.SetParameter("sortProp", "length(name)");
                request.Pager = new Pager() { PageIndex = 1, PageSize = 10 };
                ResponsePacket response = callServer.Entrance(request);
                if (response.State > 0)
                {
                    // This branch reads the first result item by position rather than by name, so
                    // it depends on the table being the first item in the response.
                    DataTable dt = response.Items[0].Value as DataTable;
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (!string.IsNullOrEmpty(_c.IfNull(dr["name"])))
                        {
                            ValueItem item = new ValueItem();
                            item.DisplayText = _c.IfNull(dr["name"]).Trim();
                            item.ObjValue = dr;
                            items.Add(item);
                        }
                    }
                }
            }
            // Items keep the server's row order; no sorting or de-duplication is done here.
            return items;
        }

        /// <summary>
        /// Delegates to the two-argument overload with a fixed key literal. The same input
        /// therefore always gives the same Base64 output.
        /// </summary>
        public static string DesEncrypt(string srcText)
        {
            return DesEncrypt(srcText, "DES_KEY_PLACEHOLDER");
        }

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="srcText"></param>
        /// <param name="encryptKey"></param>
        /// <returns></returns>
        public static string DesEncrypt(string srcText, string encryptKey)
        {
            // Keys shorter than 8 characters produce "" without encrypting. Only the first 8
            // characters are used, so two keys that share their first 8 characters encrypt
            // identically.
            if (encryptKey.Length < 8)
            {
                return "";
            }
            byte[] bKey = null;
            string encryptString;
            // The IV is a fixed array used for every call, so the output depends only on the text
            // and the first 8 key characters.
            byte[] Iv = new byte[] { 0x12, 0x34, 0x56, 0x78, 0x90, 0xAB, 0xCD, 0xEF };
            try
            {
                // DES needs exactly 8 key bytes. Eight ASCII characters give 8 UTF-8 bytes. A
                // non-ASCII character in the first 8 gives more bytes, CreateEncryptor then
                // throws, and the catch returns "".
                bKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
                DESCryptoServiceProvider sp = new DESCryptoServiceProvider();
                byte[] inputByteArray = Encoding.UTF8.GetBytes(srcText);
                MemoryStream ms = new MemoryStream();
                // DESCryptoServiceProvider defaults to CBC mode with PKCS7 padding, so the output
                // grows in 8-byte blocks. A 5-byte input pads to 8 bytes (12 Base64 characters),
                // and an 8-byte input gains a whole padding block to make 16 bytes (24
                // characters).
                CryptoStream cs = new CryptoStream(ms, sp.CreateEncryptor(bKey, Iv), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                // FlushFinalBlock writes the padded last block into the MemoryStream. Reading ms
                // before this call would miss it.
                cs.FlushFinalBlock();
                encryptString = Convert.ToBase64String(ms.ToArray());
            }
            catch
            {
                // Any failure, including a null srcText, yields "". Callers cannot tell this apart
                // from the short-key case above.
                encryptString = "";
            }
            return encryptString;
        }

        /// <summary>
        /// Reads the "RouteTable" item for the current chain and rent without checking State, so
        /// failure shows only as null.
        /// </summary>
        public DataTable GetRoute()
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("GetRoute");
            request.SetParameter("chainid", AppUtil.CurrentChainId);
            request.SetParameter("rentid", AppUtil.CurrentRentId);
            ResponsePacket response = callServer.Entrance(request);
            return response.GetResultItemValue("RouteTable") as DataTable;
        }
        /// <summary>
        /// Same pattern as GetRoute, reading the "StoreTable" item.
        /// </summary>
        public DataTable GetStore()
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("GetAllStore");
            request.SetParameter("chainid", AppUtil.CurrentChainId);
            request.SetParameter("rentid", AppUtil.CurrentRentId);
            ResponsePacket response = callServer.Entrance(request);
            return response.GetResultItemValue("StoreTable") as DataTable;
        }

        /// <summary>
        /// Every filter goes to the server as the string passed in, with no parsing or validation.
        /// The current user code is added on top. The raw response is returned, and the caller
        /// reads State and the result items.
        /// </summary>
        public ResponsePacket GetReturnInfo(string begin, string end, string customer, string docno, string routeid, string store, int pageIndex, int pageSize, string orderBy)
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("BarCodeAction.GetReturnInfoNew");
            request.SetParameter("customerid", customer);
            request.SetParameter("begindate", begin);
            request.SetParameter("enddate", end);
            request.SetParameter("chainid", AppUtil.CurrentChainId);
            request.SetParameter("rentid", AppUtil.CurrentRentId);
            request.SetParameter("routeid", routeid);
            request.SetParameter("docno", docno);
            request.SetParameter("store", store);
            request.SetParameter("orderBy", orderBy);
            request.SetParameter("userCode", AppUtil.CurrentUserCode);
            request.Pager.PageIndex = pageIndex;
            request.Pager.PageSize = pageSize;
            ResponsePacket response = callServer.Entrance(request);
            return response;
        }

        /// <summary>
        /// Reads the "DiliverType" item without checking State.
        /// </summary>
        public DataTable GetDiliverType()
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("BarCodeAction.GetDiliverType");
            request.SetParameter("chainid", AppUtil.CurrentChainId);
            request.SetParameter("rentid", AppUtil.CurrentRentId);
            ResponsePacket response = callServer.Entrance(request);
            return response.GetResultItemValue("DiliverType") as DataTable;
        }
        /// <summary>
        /// dataJson carries the filters as a JSON string passed through unchanged. Paging uses
        /// Pager, and orderBy is a separate parameter.
        /// </summary>
        public DataSet GetEnsureTheDockingDnocno(ref int rcount, string dataJson, int pageIndex, int pageSize, string orderBy)
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("BarCodeAction.GetEnsureOrderNew");
            request.Pager.PageIndex = pageIndex;
            request.Pager.PageSize = pageSize;
            request.SetParameter("rentid", AppUtil.CurrentRentId);
            request.SetParameter("chainid", AppUtil.CurrentChainId);
            request.SetParameter("orderBy", orderBy);
            request.SetParameter("dataJson", dataJson);

            ResponsePacket response = callServer.Entrance(request);
            // rcount is filled from the response before the DataSet is read and regardless of
            // State, so on a failed call it holds whatever the conversion of a missing "rcount"
            // item gives.
            rcount = _c.ToInt(response.GetResultItemValue("rcount"));
            return response.GetResultItemValue("EnsureTheDocking") as DataSet;
        }

        /// <summary>
        /// The ID is sent under "mid" and bt under "bt", scoped to the current rent and chain. The
        /// "GetEnsureTheDetail" table is returned without a State check.
        /// </summary>
        public DataTable GetEnsureTheDetail(int ID, string bt)
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("BarCodeAction.GetEnsureTheDetail");
            request.SetParameter("rentid", AppUtil.CurrentRentId);
            request.SetParameter("chainid", AppUtil.CurrentChainId);
            request.SetParameter("mid", ID);
            request.SetParameter("bt", bt);
            ResponsePacket response = callServer.Entrance(request);
            return response.GetResultItemValue("GetEnsureTheDetail") as DataTable;
        }

        /// <summary>
        /// Sends only the current rent and chain ids and returns nothing. Here a State of 0 or
        /// above counts as success, unlike the checks for exactly 1 elsewhere in this class.
        /// </summary>
        public void UpdateEnsureThe()
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("BarCodeAction.UpdateEnsureThe");
            request.SetParameter("rentid", AppUtil.CurrentRentId);
            request.SetParameter("chainid", AppUtil.CurrentChainId);
            ResponsePacket response = callServer.Entrance(request);
            if (response.State >= 0)
            {
                MessageBox.Show("");
            }
            else
            {
                MessageBox.Show("");
            }
        }

        /// <summary>
        /// 把税控系统开出的发票号码交给ERP：tickets = [{docno, ticketno, billdate}]，返回更新的单据数，失败为 -1
        /// </summary>
        public int UpdateEnsureTicketno(string tickets)
        {
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("BarCodeAction.UpdateEnsureTicketno");
            request.SetParameter("rentid", AppUtil.CurrentRentId);
            request.SetParameter("chainid", AppUtil.CurrentChainId);
            request.SetParameter("tickets", tickets);
            ResponsePacket response = callServer.Entrance(request);
            // Here a State of 0 also counts as success, so a zero State returns the "count" item
            // rather than -1.
            return response.State >= 0 ? _c.ToInt(response.GetResultItemValue("count")) : -1;
        }

        /// <summary>
        /// 更新重打否
        /// </summary>
        /// <param name="details"></param>
        /// <returns></returns>
        public int UpdateIsReplay(string details)
        {
            // The details string is sent unchanged with Version 3, and the raw State is returned
            // for the caller to interpret.
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("PrintAction.UpdateIsReplay");
            request.Version = 3;
            request.SetParameter("rentId", AppUtil.CurrentRentId);
            request.SetParameter("chainId", AppUtil.CurrentChainId);
            request.SetParameter("details", details);

            ResponsePacket response = callServer.Entrance(request);

            return response.State;
        }
        #region 打印模版管理
        /// <summary>
        /// 获取打印模版列表
        /// </summary>
        /// <param name="TypeID">入口ID</param>
        /// <returns>ResponsePacket</returns>
        public ResponsePacket GetPrintStyles(string TypeID,string flag="3")
        {
            // flag defaults to "3" and is sent with TypeID. Both branches return the same
            // response, so callers must check State themselves.
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("");
            request.Action = "PrintAction.GetPrintStyleList";
            request.Version = 3;
            request.SetParameter("rentid", AppUtil.CurrentRentId);
            request.SetParameter("chainid", AppUtil.CurrentChainId);
            request.SetParameter("TypeID", TypeID);
            request.SetParameter("flag", flag);
            ResponsePacket response = callServer.Entrance(request);
            if (response.State > 0)
            {
                return response;
            }
            return response;
        }

        /// <summary>
        /// 打印模版操作
        /// </summary>
        /// <param name="action">操作（add/delete/edit/rename/setdefault）</param>
        /// <param name="printerName">打印机名称</param>
        /// <param name="rdlcid">rdlc模版ID</param>
        /// <param name="typeid">模版入口ID</param>
        /// <param name="filedata">文件流</param>
        /// <returns></returns>
        public ResponsePacket PrintStyleOperation(string action, string typeid, string printerName, string rdlcid, string reportname,string rguid, byte[] filedata, int isdefault,string isview="")
        {
            // Every request carries the operation name, the rent and chain ids, the current user
            // code and isview. Which other parameters are added depends on the action, which is
            // trimmed and compared ignoring case. An unknown action sends only these common
            // parameters.
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("");
            request.Action = "PrintAction.PrintStyleOperation";
            request.Version = 3;
            request.SetParameter("operation", action);
            request.SetParameter("rentid", AppUtil.CurrentRentId);
            request.SetParameter("chainid", AppUtil.CurrentChainId);
            request.SetParameter("userid", AppUtil.CurrentUserCode);
            request.SetParameter("isview", isview);

            // "add" is a separate if, not part of the chain below. After it runs, the
            // delete/edit/rename chain is still evaluated, but none of those tests match "add".
            // Add sends flagid, reportname, filedata and rguid, but no rdlcid, printer or default
            // flag.
            if ("add".Equals(action.Trim(), StringComparison.CurrentCultureIgnoreCase))
            {
                request.SetParameter("flagid", typeid);
                // Single quotes are removed from the trimmed report name, so " Box's tag " is sent
                // as "Boxs tag". reportname must not be null for add, edit, rename, setdefault or
                // copyadd.
                request.SetParameter("reportname", reportname.Trim().Replace("'", ""));
                // The file bytes are sent as text decoded as UTF-8, so the template must be UTF-8
                // text. Invalid byte sequences turn into replacement characters, and a null
                // filedata throws before the request is sent.
                request.SetParameter("filedata", (Encoding.UTF8.GetString(filedata)));
                request.SetParameter("rguid", rguid.Trim());
            }
            // Delete needs only the template id; typeid, reportname, filedata and the printer are
            // ignored.
            if ("delete".Equals(action.Trim(), StringComparison.CurrentCultureIgnoreCase))
            {
                request.SetParameter("rdlcid", rdlcid);
            }
            else if ("edit".Equals(action.Trim(), StringComparison.CurrentCultureIgnoreCase))
            {
                // Edit sends the same template content and name as add, but targets an existing
                // rdlcid and has no rguid.
                request.SetParameter("rdlcid", rdlcid);
                request.SetParameter("flagid", typeid);
                request.SetParameter("filedata", (Encoding.UTF8.GetString(filedata)));
                request.SetParameter("reportname", reportname.Trim().Replace("'", ""));
            }
            else if ("rename".Equals(action.Trim(), StringComparison.CurrentCultureIgnoreCase) || "setdefault".Equals(action.Trim(), StringComparison.CurrentCultureIgnoreCase) || "copyadd".Equals(action.Trim(), StringComparison.CurrentCultureIgnoreCase))
            {
                request.SetParameter("rdlcid", rdlcid);
                request.SetParameter("flagid", typeid);
                request.SetParameter("reportname", reportname.Trim().Replace("'", ""));
                request.SetParameter("printername", printerName);
                // For setdefault the flag is forced to "1". For rename and copyadd it is the
                // isdefault argument as a string, so passing 0 sends "0".
                if ("setdefault".Equals(action.Trim(), StringComparison.CurrentCultureIgnoreCase))
                {
                    request.SetParameter("setdefault", "1");
                }
                else
                {
                    request.SetParameter("setdefault", isdefault.ToString());
                }
            }
            ResponsePacket response = callServer.Entrance(request);
            if (response.State > 0)
            {
                return response;
            }
            return response;
        }
        #endregion

        #region 返空
        /// <summary>
        /// 返空单界面确定按钮事件，推送关联事件
        /// </summary>
        public void BriraTorTruckJob()
        {
            // Runs two server actions one after the other on the same caller. The second is sent
            // whatever the first returned. Neither response is checked or returned, so the only
            // trace of either is the log entry written after each call.
            DateTime startTime = DateTime.Now;
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket materialInterface = new RequestPacket("BriraTorTruckAction.MaterialInterface");
            materialInterface.SetParameter("rentid", AppUtil.CurrentRentId);
            materialInterface.SetParameter("chainid", AppUtil.CurrentChainId);
            ResponsePacket materialInterfaceResponse = callServer.Entrance(materialInterface);
            // The log entry holds the start and end times and the JSON of both request and
            // response, so the elapsed time and the server's answer can be read from the log
            // alone.
            JLogger.Current.Info("BriraTorTruckJob>BriraTorTruckAction.MaterialInterface", $"start:{startTime}, end:{DateTime.Now}, request:{JsonUtil.ObjectToJson(materialInterface)}, response:{JsonUtil.ObjectToJson(materialInterfaceResponse)}");
            // The start time is reset here so the second log entry times only the second call.
            startTime = DateTime.Now;
            RequestPacket getXpartsidByJHRentid = new RequestPacket("BriraTorTruckAction.GetXpartsidByJHRentid");
            getXpartsidByJHRentid.SetParameter("rentid", AppUtil.CurrentRentId);
            getXpartsidByJHRentid.SetParameter("chainid", AppUtil.CurrentChainId);
            ResponsePacket getXpartsidByJHRentidResponse = callServer.Entrance(getXpartsidByJHRentid);
            JLogger.Current.Info("BriraTorTruckJob>BriraTorTruckAction.GetXpartsidByJHRentid", $"start:{startTime}, end:{DateTime.Now}, request:{JsonUtil.ObjectToJson(getXpartsidByJHRentid)}, response:{JsonUtil.ObjectToJson(getXpartsidByJHRentidResponse)}");
        }
        #endregion

        /// <summary>
        /// 更新出入库打印
        /// </summary>
        /// <param name="details"></param>
        /// <param name="jsonBatchCode"></param>
        /// <returns></returns>
        public int UpdatePrintNumByST(string details, string jsonBatchCode)
        {
            // Same shape as UpdatePrintNumByPP but with the ST action. details and jsonBatchCode
            // are passed as given, and the raw State is returned.
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("PrintAction.UpdatePrintNumByST");
            request.Version = 3;
            request.SetParameter("rentId", AppUtil.CurrentRentId);
            request.SetParameter("chainId", AppUtil.CurrentChainId);
            request.SetParameter("details", details);
            request.SetParameter("jsonBatchCode", jsonBatchCode);

            ResponsePacket response = callServer.Entrance(request);

            return response.State;
        }
        #region 获取导入可用菜单

        /// <summary>
        /// 获取可用的导入菜单
        /// </summary>
        /// <returns></returns>
        public string GetImportMenus()
        {
            // Sends AppUtil.CurrentUserId, not the user code used by most other methods. Any State
            // other than 1 throws with the server message appended. A success response without a
            // "menus" item makes ToString throw.
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("ImporterAction.MenuList");
            request.SetParameter("userId", AppUtil.CurrentUserId);
            request.SetParameter("rentid", AppUtil.CurrentRentId);
            request.SetParameter("chainid", AppUtil.CurrentChainId);
            ResponsePacket response = callServer.Entrance(request);
            if (response.State != 1)
            {
                throw new Exception("获取导入菜单异常->" + response.Message);
            }
            return response.GetResultItemValue("menus").ToString();
        }
        /// <summary>
        /// 获取导入字段校验规则
        /// </summary>
        /// <param name="action">功能点</param>
        public string GetImportFileds(string action)
        {
            // Same contract as GetImportMenus, with the action name added to the request. The
            // "columns" item is returned as a string, and any State other than 1 throws with the
            // server message.
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("ImporterAction.FiledList");
            request.SetParameter("userId", AppUtil.CurrentUserId);
            request.SetParameter("rentid", AppUtil.CurrentRentId);
            request.SetParameter("chainid", AppUtil.CurrentChainId);
            request.SetParameter("action", action);
            ResponsePacket response = callServer.Entrance(request);
            if (response.State != 1)
            {
                throw new Exception("获取导入数据列校验规则异常->" + response.Message);
            }
            return response.GetResultItemValue("columns").ToString();
        }
        #endregion

        #region 标签样式
        /// <summary>
        /// 服务器上标签样式的文件内容（在线打印）
        /// </summary>
        /// <param name="styleId">样式编号</param>
        public byte[] GetReportStyleFile(string styleId)
        {
            // Fetches one style file by id for the current rent and chain. It returns null when
            // State is not 1, and also when the "reports" item is not a byte array.
            BelreMexERPServerCaller callServer = new BelreMexERPServerCaller(AppUtil.CurrentRentId, AppUtil.BarCodeSoaUrl);
            RequestPacket request = new RequestPacket("PrintAction.GetPrintStyleFile");
            request.SetParameter("id", styleId);
            request.SetParameter("rentid", AppUtil.CurrentRentId);
            request.SetParameter("chainid", AppUtil.CurrentChainId);
            ResponsePacket response = callServer.Entrance(request);
            if (response.State != 1)
            {
                return null;
            }
            return response.GetResultItemValue("reports") as byte[];
        }
        #endregion
    }
}
