/*
 * Runs directory searches for users and for groups in the chosen domain and shows the hits as
 * selectable DbUser entries. The constructor fills the Domain and Role choices from DataProvider.
 * SyncSearch reads Domain and SearchString and runs the user query, then the group query. It drops
 * any hit whose id appears in ExcludeItems, wraps each remaining hit in an EntityModel with
 * selection cleared, and replaces Items with the combined list. AsyncSearch simply runs that same
 * synchronous path after the base call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VdcCommon.Interfaces;
using VdcDAL;
using VdcFrontend;
using VdcCommon.VdcQueries;
using Unity;

namespace UI.Common
{
    public class AdElementListModel : SearchableListModel
    {
        /// <summary>
        /// SyncSearch casts every element to DbUser, so only DbUser instances belong here; a hit is
        /// hidden when its id equals one of their user_id values, and null excludes nothing.
        /// </summary>
        public IEnumerable ExcludeItems { get; set; }
        public ChooseFieldModel Domain { get; private set; }
        public ChooseFieldModel Role { get; private set; }    
    
        public AdElementListModel(IUnityContainer container) : base(container)
        {
            var options = DataProvider.GetDomainList();
            // Defaults to the first domain, or null when the list is empty.
            Domain = new ChooseFieldModel {
                Options = options,
                Value = options.FirstOrDefault()};
    
            var options2 = DataProvider.GetRoleList();
            // Preselects the role whose id equals the fixed Guid, falls back to the first role
            // when none matches, and is null when there are no roles.
            Role = new ChooseFieldModel
            {
                Options = options2,
                Value = options2.FirstOrDefault(a => a.id == new Guid("00000000-0000-0000-0001-000000000001")) ?? options2.FirstOrDefault()};
        }

        protected override void SyncSearch()
        {
            base.SyncSearch();

            var ret = new List<EntityModel>();
            // An empty list stands in for a null ExcludeItems so both filters below can call Any
            // without null checks.
            var exclude = ExcludeItems != null ? ExcludeItems.Cast<DbUser>() : new List<DbUser>();
            var domain = Domain.ValueAs<string>();

            // Null or empty search text becomes "*", so for domain d with no text the query is
            // "ADUSER@d: allnames=*"; users match on allnames, groups further down on name.
            var query = string.Format("ADUSER@{0}: allnames={1}", domain, string.IsNullOrEmpty(SearchString) ? "*" : SearchString);
            var queryReturn = Frontend.RunQuery(VdcQueryType.Search, new SearchParameters(query, SearchType.AdUser));
            // A failed query adds nothing and the group search still runs; each user's
            // DomainControler becomes the DbUser domain, and IsGroup is false.
            if (queryReturn.Succeeded)
            {
                ((List<IVdcQueryable>)queryReturn.ReturnValue).Cast<AdUser>()
                    .Where(a => !exclude.Any(b => b.user_id == a.UserId))
                    .Select(a => new EntityModel(Container)
                                             {
                                                 Entity = new DbUser
                                                              {
                                                                  user_id = a.UserId,
                                                                  IsGroup = false,
                                                                  name = a.Name,
                                                                  surname = a.SurName,
                                                                  username = a.UserName,
                                                                  domain = a.DomainControler,
                                                              }
                                             })
                    .ToList().ForEach(ret.Add);
            }

            // Groups use the same domain and text; they become DbUser entries with IsGroup true
            // and empty surname and username, listed after the users.
            query = string.Format("ADGROUP@{0}: name={1}", domain, string.IsNullOrEmpty(SearchString) ? "*" : SearchString);
            queryReturn = Frontend.RunQuery(VdcQueryType.Search, new SearchParameters(query, SearchType.AdGroup));
            if (queryReturn.Succeeded)
            {
                ((List<IVdcQueryable>)queryReturn.ReturnValue).Cast<ad_groups>()
                     .Where(a => !exclude.Any(b => b.user_id == a.id))
                     .Select(a => new EntityModel(Container)
                                      {
                                          Entity = new DbUser
                                                       {
                                                           user_id = a.id,
                                                           IsGroup = true,
                                                           name = a.name,
                                                           surname = string.Empty,
                                                           username = string.Empty,
                                                           domain = a.domain
                                                       }
                                      })
                     .ToList().ForEach(ret.Add);
            }

            // Every entry is explicitly marked unselected before Items is replaced, so no
            // selection survives a new search.
            ret.Each(a=>Selector.SetIsSelected(a, false));
            Items = ret;
        }
        
        protected override void AsyncSearch()
        {
            base.AsyncSearch();
            // Even the asynchronous search blocks on the same two queries.
            SyncSearch();
        }
    }
}
