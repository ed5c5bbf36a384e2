/*
 * Exposes HTTP endpoints under the "billing" prefix for an owner's billing configuration, status
 * switches, tax rules, currency settings and recurring durations, and hands each one to an
 * injected transaction service. Every action reads the caller's id from the route value and works
 * on the account that owns that caller. The billing-config writes and the three status switches
 * share one guard: a nonzero caller must be a sub-admin, must not be flagged by CheckForDefaulter,
 * and must hold "billing" permission on its owner before the service is called. The
 * billing-config, billing-settings and tax-rule list reads return Status "002" plus the owner's
 * name when the data belongs to an account other than the caller. Every other action resolves the
 * owner through GetOwnerId and forwards to its service without that guard.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Controllers;
using AutoMapper;
using BRARENEX.Common.Responses;
using BRARENEX.Workflow.Apis.Attributes.Filters;
using BRARENEX.Workflow.Apis.Models.BillingConfig;
using BRARENEX.Workflow.Apis.Models.Invoice;
using BRARENEX.Workflow.Apis.Transactions.Interfaces;
using BRARENEX.Workflow.Apis.Util;

namespace BRARENEX.Workflow.Apis.Controllers
{
    /// <summary>
    /// The rights filter is declared on the class, so it covers every action below, and each route
    /// is combined with the "billing" prefix; for example, "tax-rules" is served at
    /// billing/tax-rules.
    /// </summary>
    [ValidateRights]
    [RoutePrefix("billing")]
    public class BillingConfigController : BaseController
    {
        /// <summary>
        /// The eight services are set once in the constructor and only read afterwards; each action
        /// uses the service for its own area.
        /// </summary>
        private readonly IUserPermissionsTransaction _userPermissionsTransaction;
        private readonly IUserTransaction _userTransaction;
        private readonly ITaxRuleTransaction _taxRuleTransaction;
        private readonly IBillingConfigTransaction _billingConfigTransaction;
        private readonly ICurrencyTransaction _currencyTransaction;
        private readonly IRecurringDurationsTransaction _recurringDurationsTransaction;
        private readonly IItemRecurringDurationsTransaction _itemRecurringDurationsTransaction;
        private readonly IInvoiceTransaction _invoiceTransaction;

        /// <summary>
        /// The parameters come in a different order from the fields, so a new dependency has to be
        /// added both to this list and to the assignments below.
        /// </summary>
        public BillingConfigController(IBillingConfigTransaction billingConfigTransaction,
            ITaxRuleTransaction taxRuleTransaction, ICurrencyTransaction currencyTransaction,
            IUserTransaction userTransaction, IUserPermissionsTransaction userPermissionsTransaction,
            IRecurringDurationsTransaction recurringDurationsTransaction,
            IItemRecurringDurationsTransaction itemRecurringDurationsTransaction,IInvoiceTransaction invoiceTransaction)
        {
            _billingConfigTransaction = billingConfigTransaction;
            _taxRuleTransaction = taxRuleTransaction;
            _currencyTransaction = currencyTransaction;
            _userTransaction = userTransaction;
            _userPermissionsTransaction = userPermissionsTransaction;
            _recurringDurationsTransaction = recurringDurationsTransaction;
            _itemRecurringDurationsTransaction = itemRecurringDurationsTransaction;
            _invoiceTransaction = invoiceTransaction;
        }

        [Route("billing-config")]
        [HttpPost]
        [ValidateModel]
        [Audit("billingConfig", "AddOrUpdateBillingConfig", "", "")]
        public HttpResponseMessage AddOrUpdateBillingConfig(BillingConfigDto input)
        {
            // Convert.ToInt32 turns a missing route value (null) into 0. A caller id of 0 skips
            // the whole permission block below.
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["apiuserid"]);
            // This stays 0 unless the sub-admin branch resolves an owner. The final call reads it
            // only when the caller id is nonzero.
            var ownerId = 0;
            if (conditionalApiUserId != 0)
            {
                // A nonzero caller who is not a sub-admin is refused in the else branch; no other
                // kind of user gets through this guard.
                if (_userTransaction.ValidateUserIsSubAdmin(conditionalApiUserId))
                {
                    // The defaulter check runs before the owner lookup. A flagged caller gets a
                    // response built with TransactionStatus.Success whose body is the Defaulter
                    // error message, so clients have to read the body to see the refusal.
                    if (CheckForDefaulter(conditionalApiUserId))
                    {
                        return Request.CreateResponse(TransactionStatus.Success,
                            CommonHelper.GetErrorMessageWithCode(ResponseMessagesKeys.Defaulter));
                    }
                    // The owner is taken from the caller's account, and the "billing" permission
                    // is then checked for the caller against that owner.
                    ownerId = _userPermissionsTransaction.GetOwnerId(conditionalApiUserId);
                    if (!_userPermissionsTransaction.UserHasPermission(conditionalApiUserId, ownerId, "billing"))
                    {
                        return Request.CreateResponse(TransactionStatus.Unauthorized,
                           "Permission denied - Unauthorized"
                            );
                    }
                }
                else
                {
                    return Request.CreateResponse(TransactionStatus.Unauthorized,
                        "Permission denied - Unauthorized"
                        );
                }
            }
            // The owner written to depends on the caller. Caller 15 with owner 7 writes for 7 and
            // ignores input.OwnerId, while caller 0 writes for input.OwnerId. The config id passed
            // is 0, whereas UpdateBillingConfig passes its route id, and the service's result is
            // returned as Meta.
            return Request.CreateResponse(TransactionStatus.Success,
                    new CommonResponse()
                    {
                        Status = "00",
                        Response = "Success",
                        Meta = _billingConfigTransaction.AddOrUpdateBillingConfig(conditionalApiUserId != 0 ? ownerId : input.OwnerId, 0, input)
                    })
                    ;
        }

        /// <summary>
        /// The min(1) constraint means an id of 0 or below never matches this route.
        /// </summary>
        [Route("billing-config/{billingconfigId:int:min(1)}")]
        [HttpPut]
        [ValidateModel]
        [Audit("billingConfig", "UpdateBillingConfig", "billingconfigId", "")]
        public HttpResponseMessage UpdateBillingConfig(int billingconfigId, BillingConfigDto input)
        {
            // This is the same guard as in AddOrUpdateBillingConfig. All five guarded write
            // actions repeat this block, so a rule change has to be made in each of them.
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["apiuserid"]);
            var ownerId = 0;
            if (conditionalApiUserId != 0)
            {
                if (_userTransaction.ValidateUserIsSubAdmin(conditionalApiUserId))
                {
                    if (CheckForDefaulter(conditionalApiUserId))
                    {
                        return Request.CreateResponse(TransactionStatus.Success,
                            CommonHelper.GetErrorMessageWithCode(ResponseMessagesKeys.Defaulter));
                    }
                    ownerId = _userPermissionsTransaction.GetOwnerId(conditionalApiUserId);
                    if (!_userPermissionsTransaction.UserHasPermission(conditionalApiUserId, ownerId, "billing"))
                    {
                        return Request.CreateResponse(TransactionStatus.Unauthorized,
                           "Permission denied - Unauthorized"
                            );
                    }
                }
                else
                {
                    return Request.CreateResponse(TransactionStatus.Unauthorized,
                        "Permission denied - Unauthorized"
                        );
                }
            }

            // The same owner choice as the add path applies here. The service's return value is
            // dropped, so the response carries a status and no body.
            _billingConfigTransaction.AddOrUpdateBillingConfig(conditionalApiUserId != 0 ? ownerId : input.OwnerId, billingconfigId, input);
            return Request.CreateResponse(TransactionStatus.Success);
        }

        /// <summary>
        /// This read has no sub-admin or permission check. The service decides the owner and
        /// reports it through the out parameter.
        /// </summary>
        [Route("billing-config", Name = "GetBillignConfig")]
        [HttpGet]
        [AllowDefaulter]
        public HttpResponseMessage GetBillignConfig(bool ownerBilling = false)
        {
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["apiuserid"]);
            int ownerId;
            // ownerBilling is passed on unchanged. The ownerId filled in by the service drives the
            // Status and Response below.
            var config = _billingConfigTransaction.GetBillingConfig(conditionalApiUserId, ownerBilling, out ownerId);
            // If caller 15 resolves to owner 7, the response has Status "002" and Response set to
            // user 7's full name. If the service reports 15, the response is "00" and "Success".
            var response = new CommonResponse()
            {
                Status = ownerId != conditionalApiUserId ? "002" : "00",
                Response = ownerId != conditionalApiUserId ? _userTransaction.GetFullNameByUserId(ownerId) : "Success",
                Meta = config
            };
            return Request.CreateResponse(TransactionStatus.Success, response);
        }

        /// <summary>
        /// userId must be 1 or greater for this route to match.
        /// </summary>
        [Route("billing-settings/{userId:int:min(1)}")]
        [HttpGet]
        [ValidateModel]
        [AllowDefaulter]
        public HttpResponseMessage GetUserBillingSettings(int userId)
        {
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["apiuserid"]);
            int ownerId;
            // Both the caller id and the requested user id go to the service, which reports the
            // owner it used.
            var config = _billingConfigTransaction.GetUserBillingSettings(conditionalApiUserId, userId,out ownerId);
            // A null config returns NoRecordFound straight away, so the owner's name is never
            // looked up for a missing record.
            if (config == null)
            {
                return Request.CreateResponse(TransactionStatus.NoRecordFound);
            }
            // This uses the same caller/owner comparison as GetBillignConfig: "002" and the
            // owner's name when the two ids differ.
            var response = new CommonResponse()
            {
                Status = ownerId != conditionalApiUserId ? "002" : "00",
                Response = ownerId != conditionalApiUserId ? _userTransaction.GetFullNameByUserId(ownerId) : "Success",
                Meta = config
            };
            return Request.CreateResponse(TransactionStatus.Success, response);
        }

        /// <summary>
        /// The status segment has no route constraint, so any text reaches the action and is
        /// reduced to a bool below.
        /// </summary>
        [Route("billing-config/billing-status/{status}")]
        [HttpPost]
        [ValidateModel]
        [Audit("billingConfig", "SetBillingStatus", "", "status")]
        public HttpResponseMessage SetBillingStatus(string status)
        {
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["apiuserid"]);
            // With no caller id this stays 0, and that 0 is what SetBillingStatus receives; there
            // is no input owner to fall back on here.
            var ownerId = 0;
            if (conditionalApiUserId != 0)
            {
                if (_userTransaction.ValidateUserIsSubAdmin(conditionalApiUserId))
                {
                    if (CheckForDefaulter(conditionalApiUserId))
                    {
                        return Request.CreateResponse(TransactionStatus.Success,
                            CommonHelper.GetErrorMessageWithCode(ResponseMessagesKeys.Defaulter));
                    }
                    ownerId = _userPermissionsTransaction.GetOwnerId(conditionalApiUserId);
                    if (!_userPermissionsTransaction.UserHasPermission(conditionalApiUserId, ownerId, "billing"))
                    {
                        return Request.CreateResponse(TransactionStatus.Unauthorized,
                           "Permission denied - Unauthorized"
                            );
                    }
                }
                else
                {
                    return Request.CreateResponse(TransactionStatus.Unauthorized,
                        "Permission denied - Unauthorized"
                        );
                }
            }

            // This is an exact, case-sensitive match. Only "enable" gives true, and "Enable",
            // "disable" or any other text gives false, which turns the setting off.
            var enabled = status == "enable";
            // This is reached only after the guard above has passed or been skipped for caller 0.
            _billingConfigTransaction.SetBillingStatus(ownerId, enabled);
            // No body is returned, only the status.
            return Request.CreateResponse(TransactionStatus.Success);
        }
        /// <summary>
        /// This uses the same guard and status parsing as SetBillingStatus, applied to the tax
        /// setting.
        /// </summary>
        [Route("billing-config/tax-status/{status}")]
        [HttpPost]
        [ValidateModel]
        [Audit("billingConfig", "SetTaxStatus", "", "status")]
        public HttpResponseMessage SetTaxStatus(string status)
        {
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["apiuserid"]);
            // As in SetBillingStatus, a missing caller id leaves this at 0 for the service call.
            var ownerId = 0;
            if (conditionalApiUserId != 0)
            {
                if (_userTransaction.ValidateUserIsSubAdmin(conditionalApiUserId))
                {
                    if (CheckForDefaulter(conditionalApiUserId))
                    {
                        return Request.CreateResponse(TransactionStatus.Success,
                            CommonHelper.GetErrorMessageWithCode(ResponseMessagesKeys.Defaulter));
                    }
                    ownerId = _userPermissionsTransaction.GetOwnerId(conditionalApiUserId);
                    if (!_userPermissionsTransaction.UserHasPermission(conditionalApiUserId, ownerId, "billing"))
                    {
                        return Request.CreateResponse(TransactionStatus.Unauthorized,
                           "Permission denied - Unauthorized"
                            );
                    }
                }
                else
                {
                    return Request.CreateResponse(TransactionStatus.Unauthorized,
                        "Permission denied - Unauthorized"
                        );
                }
            }

            // Only the exact text "enable" yields true, so "ENABLE" switches tax off.
            var enabled = status == "enable";
            _billingConfigTransaction.SetTaxStatus(ownerId, enabled);
            return Request.CreateResponse(TransactionStatus.Success);
        }

        /// <summary>
        /// This uses the same guard and parsing, applied to the gateways setting.
        /// </summary>
        [Route("billing-config/gateway-status/{status}")]
        [HttpPost]
        [ValidateModel]
        [Audit("billingConfig", "SetGatewaysStatus", "", "status")]
        public HttpResponseMessage SetGatewaysStatus(string status)
        {
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["apiuserid"]);
            var ownerId = 0;
            if (conditionalApiUserId != 0)
            {
                if (_userTransaction.ValidateUserIsSubAdmin(conditionalApiUserId))
                {
                    if (CheckForDefaulter(conditionalApiUserId))
                    {
                        return Request.CreateResponse(TransactionStatus.Success,
                            CommonHelper.GetErrorMessageWithCode(ResponseMessagesKeys.Defaulter));
                    }
                    ownerId = _userPermissionsTransaction.GetOwnerId(conditionalApiUserId);
                    if (!_userPermissionsTransaction.UserHasPermission(conditionalApiUserId, ownerId, "billing"))
                    {
                        return Request.CreateResponse(TransactionStatus.Unauthorized,
                           "Permission denied - Unauthorized"
                            );
                    }
                }
                else
                {
                    return Request.CreateResponse(TransactionStatus.Unauthorized,
                        "Permission denied - Unauthorized"
                        );
                }
            }

            // "enable" gives true and every other value gives false.
            var enabled = status == "enable";
            // The owner resolved by the guard, or 0 when there is no caller id, is the account
            // whose gateways setting changes.
            _billingConfigTransaction.SetGatewaysStatus(ownerId, enabled);
            return Request.CreateResponse(TransactionStatus.Success);
        }

        #region Currency Settings

        /// <summary>
        /// The currency-config actions have no sub-admin, defaulter or permission check of their
        /// own; only the class-level filter and the owner lookup apply.
        /// </summary>
        [Route("billing-config/currency-config")]
        [HttpGet]
        [AllowDefaulter]
        [ValidateModel]
        public HttpResponseMessage GetCurrencyConfig()
        {
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["ApiUserId"]);
            // The config is read for the account that owns the caller, which need not be the
            // caller itself.
            var ownerId = _userPermissionsTransaction.GetOwnerId(conditionalApiUserId);
            return Request.CreateResponse(TransactionStatus.Success, new CommonResponse()
            {
                Status = "00",
                Response = "Success",
                Meta = _billingConfigTransaction.GetCurrencyConfig(ownerId)
            });
        }

        [Route("billing-config/currency-config")]
        [HttpPost]
        [ValidateModel]
        [Audit("billingConfig", "UpdateCurrencyConfig", "", "")]
        public HttpResponseMessage UpdateCurrencyConfig(CurrencyConfigDto input)
        {
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["ApiUserId"]);
            // The update is written against the owner, not the calling user.
            var ownerId = _userPermissionsTransaction.GetOwnerId(conditionalApiUserId);
            // The service's result is not returned; the response is a bare success status.
            _billingConfigTransaction.UpdateCurrencyConfig(ownerId, input);
            return Request.CreateResponse(TransactionStatus.Success);
        }

        #endregion

        #region Tax Rules

        /// <summary>
        /// The service creates the rule under the resolved owner, and its return value is sent back
        /// as Meta.
        /// </summary>
        [Route("tax-rules")]
        [HttpPost]
        [Audit("TaxRules", "AddTaxRule", "", "input.TaxRuleName")]
        [ValidateModel]
        public HttpResponseMessage AddTaxRule(TaxRuleDto input)
        {
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["ApiUserId"]);
            // Tax rules are stored per owner, so the owner is resolved from the caller first.
            var ownerId = _userPermissionsTransaction.GetOwnerId(conditionalApiUserId);
            return Request.CreateResponse(TransactionStatus.Success, new CommonResponse()
             {
                 Status = "00",
                 Response = "Success",
                 Meta = _taxRuleTransaction.AddTaxRule(input, ownerId)
             })
             ;
        }

        [Route("tax-rules/{taxRuleId:int:min(1)}")]
        [HttpPut]
        [ValidateModel]
        [Audit("TaxRules", "UpdateTaxRule", "TaxRuleId", "input.TaxRuleName")]
        public HttpResponseMessage UpdateTaxRule(int taxRuleId, TaxRuleDto input)
        {
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["ApiUserId"]);
            var ownerId = _userPermissionsTransaction.GetOwnerId(conditionalApiUserId);
            // The arguments go in the order rule id, input, owner. DeleteTaxRule takes the owner
            // first, so argument order differs between these service calls.
            _taxRuleTransaction.UpdateTaxRule(taxRuleId, input, ownerId);
            return Request.CreateResponse(TransactionStatus.Success);
        }

        /// <summary>
        /// Unlike the list endpoint below, this action has neither ValidateModel nor
        /// AllowDefaulter.
        /// </summary>
        [Route("tax-rules/{taxRuleId:int:min(1)}", Name = "GetTaxRuleDetails")]
        [HttpGet]
        public HttpResponseMessage GetTaxRuleDetails(int taxRuleId)
        {
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["apiuserid"]);
            var ownerId = _userPermissionsTransaction.GetOwnerId(conditionalApiUserId);
            // This call takes the rule id first and the owner second.
            var taxRuleDetails = _taxRuleTransaction.GetTaxRuleDetails(taxRuleId, ownerId);
            return Request.CreateResponse(TransactionStatus.Success, new CommonResponse()
            {
                Status = "00",
                Response = "Success",
                Meta = taxRuleDetails
            });
        }

        [Route("tax-rules")]
        [HttpGet]
        [ValidateModel]
        [AllowDefaulter]
        public HttpResponseMessage GetAllTaxRules(bool ownerTaxRules = false)
        {
            // Missing route data gives 0 here, as in the other actions.
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["apiuserid"]);
            int ownerId;
            // As with the billing config, the service picks the owner from the caller and
            // ownerTaxRules and reports it through the out parameter.
            var taxRules = _taxRuleTransaction.GetAllTaxRules(conditionalApiUserId,ownerTaxRules,out ownerId);
            // Rules that come from another account are marked "002" and carry that owner's full
            // name; otherwise the response is "00" and "Success".
            var response = new CommonResponse()
            {
                Status = ownerId != conditionalApiUserId ? "002" : "00",
                Response = ownerId != conditionalApiUserId ? _userTransaction.GetFullNameByUserId(ownerId) : "Success",
                Meta = taxRules
            };
            return Request.CreateResponse(TransactionStatus.Success, response);
        }

        [Route("tax-rules/{taxRuleId:int:min(1)}")]
        [HttpDelete]
        [Audit("TaxRules", "DeleteTaxRule", "taxRuleId", "")]
        public HttpResponseMessage DeleteTaxRule(int taxRuleId)
        {
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["ApiUserId"]);
            var ownerId = _userPermissionsTransaction.GetOwnerId(conditionalApiUserId);
            // Here the owner comes before the rule id, the reverse of the other tax-rule calls.
            _taxRuleTransaction.DeleteTaxRule(ownerId, taxRuleId);
            return Request.CreateResponse(TransactionStatus.Success);
        }

        #endregion

        #region Currency

        /// <summary>
        /// The currency id must be 1 or greater to match.
        /// </summary>
        [Route("currencies/{currencyId:int:min(1)}", Name = "GetCurrencyDetails")]
        [HttpGet]
        [AllowDefaulter]
        public HttpResponseMessage GetCurrencyDetails(int currencyId)
        {
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["apiuserid"]);
            var ownerId = _userPermissionsTransaction.GetOwnerId(conditionalApiUserId);
            // The owner comes first and the currency id second, the reverse of GetTaxRuleDetails.
            var currencyDetails = _currencyTransaction.GetCurrencyDetails(ownerId, currencyId);
            return Request.CreateResponse(TransactionStatus.Success, new CommonResponse()
            {
                Status = "00",
                Response = "Success",
                Meta = currencyDetails
            });
        }

        /// <summary>
        /// The search criteria are bound from the query string by [FromUri] and passed to the
        /// service unchanged.
        /// </summary>
        [Route("currencies")]
        [HttpGet]
        [AllowDefaulter]
        public HttpResponseMessage GetCurrencies([FromUri] CurrencySearchDto searchDto)
        {
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["ApiUserId"]);
            var ownerId = _userPermissionsTransaction.GetOwnerId(conditionalApiUserId);
            // The list is filtered by the resolved owner as well as by the search criteria.
            var currencyDetails = _currencyTransaction.GetCurrenciesList(ownerId, searchDto);
            return Request.CreateResponse(TransactionStatus.Success, new CommonResponse()
            {
                Status = "00",
                Response = "Success",
                Meta = currencyDetails
            });
        }

        /// <summary>
        /// Unlike the other writes, this one has no ValidateModel or Audit attribute.
        /// </summary>
        [Route("currencies/{currencyId:int:min(1)}")]
        [HttpPut]
        public HttpResponseMessage UpdateCurrency(int currencyId, CurrencyDto currencyDto)
        {
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["ApiUserId"]);
            var ownerId = _userPermissionsTransaction.GetOwnerId(conditionalApiUserId);
            // The owner comes first, then the route id, then the request body.
            var yesOrNo = _currencyTransaction.UpdateCurrencyDetails(ownerId, currencyId, currencyDto);
            // The raw result of UpdateCurrencyDetails is the body, not wrapped in CommonResponse,
            // so clients get a different shape here than from the neighbouring endpoints.
            return Request.CreateResponse(TransactionStatus.Success, yesOrNo);
        }
        #endregion

        #region RecurringPricing

        /// <summary>
        /// recurringType is an unconstrained route segment and is passed to the service as is.
        /// </summary>
        [Route("recurring-durations/{recurringType}")]
        [HttpGet]
        public HttpResponseMessage GetRecurringDurationList(string recurringType)
        {
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["ApiUserId"]);
            var ownerId = _userPermissionsTransaction.GetOwnerId(conditionalApiUserId);
            // The type comes first and the owner second.
            var durationsList = _recurringDurationsTransaction.GetRecurringDurationList(recurringType, ownerId);
            return Request.CreateResponse(TransactionStatus.Success, new CommonResponse()
            {
                Status = "00",
                Response = "Success",
                Meta = durationsList
            });
        }

        [Route("recurring-durations")]
        [HttpPost]
        [ValidateModel]
        [Audit("RecurringDurations", "AddRecurring", "", "input.DisplayName")]
        public HttpResponseMessage AddRecurring(RecurringDurationDto input)
        {
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["ApiUserId"]);
            var ownerId = _userPermissionsTransaction.GetOwnerId(conditionalApiUserId);
            // The new duration is created under the resolved owner, and the service's result is
            // returned as Meta.
            return Request.CreateResponse(TransactionStatus.Success, new CommonResponse()
            {
                Status = "00",
                Response = "Success",
                Meta = _recurringDurationsTransaction.AddRecurringDuration(input, ownerId)
            })
            ;
        }

        [Route("recurring-durations/{recurringDurationId:int:min(1)}")]
        [HttpPut]
        [ValidateModel]
        [Audit("RecurringDurations", "UpdateRecurring", "RecurringDurationId", "input.DisplayName")]
        public HttpResponseMessage UpdateRecurring(int recurringDurationId, RecurringDurationDto input)
        {
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["ApiUserId"]);
            var ownerId = _userPermissionsTransaction.GetOwnerId(conditionalApiUserId);
            // The order is id, input, owner, matching UpdateTaxRule.
            _recurringDurationsTransaction.UpdateRecurringDuration(recurringDurationId, input, ownerId);
            return Request.CreateResponse(TransactionStatus.Success);
        }

        [Route("recurring-durations/{recurringDurationId:int:min(1)}", Name = "GetRecurringDurationDetails")]
        [HttpGet]
        public HttpResponseMessage GetRecurringDurationDetails(int recurringDurationId)
        {
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["apiuserid"]);
            var ownerId = _userPermissionsTransaction.GetOwnerId(conditionalApiUserId);
            // The order is id, then owner.
            var durationDetails = _recurringDurationsTransaction.GetRecurringDurationDetails(recurringDurationId, ownerId);
            return Request.CreateResponse(TransactionStatus.Success, new CommonResponse()
            {
                Status = "00",
                Response = "Success",
                Meta = durationDetails
            });
        }

        [Route("recurring-durations/{recurringDurationId:int:min(1)}")]
        [HttpDelete]
        [Audit("RecurringDurations", "DeleteRecurring", "recurringDurationId", "")]
        public HttpResponseMessage DeleteRecurring(int recurringDurationId)
        {
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["ApiUserId"]);
            var ownerId = _userPermissionsTransaction.GetOwnerId(conditionalApiUserId);
            // The owner comes first here, as in DeleteTaxRule.
            _recurringDurationsTransaction.DeleteRecurringDuration(ownerId, recurringDurationId);
            return Request.CreateResponse(TransactionStatus.Success);
        }

        /// <summary>
        /// Both the item id (1 or greater) and the item type come from the route.
        /// </summary>
        [Route("item-recurring-durations/{sourceItemId:int:min(1)}/type-name/{sourceItemType}")]
        [HttpGet]
        [AllowDefaulter]
        public HttpResponseMessage GetItemRecurringDurations(int sourceItemId, string sourceItemType)
        {
            var conditionalApiUserId = Convert.ToInt32(Request.GetRouteData().Values["apiuserid"]);
            var ownerId = _userPermissionsTransaction.GetOwnerId(conditionalApiUserId);
            // Both lookups below use the same item id, type and owner, so the durations and
            // invoices refer to one item.
            var recurringDurations =
                _itemRecurringDurationsTransaction.GetItemRecurringDurations(sourceItemId, sourceItemType, ownerId);
            // The item's invoices are fetched separately from the durations and returned next to
            // them.
            var nextInvoice = _invoiceTransaction.GetInvoicesForItem(sourceItemId, sourceItemType, ownerId);
            // Meta is one anonymous object with two properties, recurringDurations and
            // nextInvoice, each holding the result of the matching call above.
            return Request.CreateResponse(TransactionStatus.Success, new CommonResponse()
            {
                Status = "00",
                Response = "Success",
                Meta = new { recurringDurations, nextInvoice }
            });
        }

        #endregion
    }
}
