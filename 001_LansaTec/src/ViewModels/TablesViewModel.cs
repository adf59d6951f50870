/*
 * Builds the table map for the selected stations. For each store flagged stoDontShow and each of
 * its selected stations, it asks UserTools.ListTables for the floor tables and files each table
 * under the compartment whose name matches, ignoring case. The store data comes from
 * CountItemsSqlite.stores and is changed in place. Compartments are then sorted by display
 * position, and after a configured delay the whole list is published through Tables. error and
 * Noerror are set to opposite values; StringError holds the last failure text, and a later success
 * clears error but keeps that text.
 */
using LansaTec.Classes;
using LansaTec.Classes.ApiResponses;
using LansaTec.Classes.Static;
using LansaTec.Helpers;
using LansaTec.Resources;
using LansaTec.SQLite;
using static LansaTec.Classes.ApiClasses.Tables;
using LansaTec.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace LansaTec.ViewModels
{
    class TablesViewModel : NavPageBaseViewModel
    {
        List<tStoreCode> _Tables;
        bool _error;
        bool _Noerror;
        string _StringError;

        public List<tStoreCode> Tables
        {
            get => _Tables;
            set
            {
                // Compares references, so assigning the same list again after changing its
                // contents raises no notification.
                if (Equals(Tables, value)) return;
                _Tables = value;
                OnPropertyChanged();
            }
        }
        public bool error
        {
            get => _error;
            set
            {
                if (_error == value) return;
                _error = value;
                OnPropertyChanged();
            }

        }
        public bool Noerror
        {
            get => _Noerror;
            set
            {
                if (_Noerror == value) return;
                _Noerror = value;
                OnPropertyChanged();
            }
        }
        public string StringError
        {
            get => _StringError;
            set
            {
                // Ordinal comparison: a change that differs only in case still counts as a change.
                if (string.Equals(_StringError, value, StringComparison.Ordinal)) return;
                _StringError = value;
                OnPropertyChanged();
            }
        }
        public TablesViewModel() : base("Tables")
        {
            
            // When Settings.TAbleSecondway is off, Tables stays null and nothing is loaded.
            if (Settings.TAbleSecondway)
            {
                // Set before LoadTables, so the empty list is shown while loading and replaced
                // when loading ends, also when LoadTables ends without awaiting anything.
                Tables = new List<tStoreCode>(); 
                LoadTables();
            }
            
        }
        public async void LoadTables()
        {
            var Stores = new List<tStoreCode>();
            // Shares the list object, so every change below also shows in CountItemsSqlite.stores.
            Stores = CountItemsSqlite.stores;
            StringError = "";
            // Starts in the error state; only filing a table switches it to Noerror.
            error = true;        
            Noerror = false;

            foreach (var store in Stores)
            {
                // Only stores flagged stoDontShow are queried; the others are still sorted below.
                if (store.stoDontShow)
                {
                    foreach (var station in store.Station)
                    {
                        // Clears the tables from an earlier load so a reload does not add to the
                        // old lists; each list is created again when its first match arrives.
                        if (station.Selected)
                        {
                            foreach (var item in station.Compartment)
                            {
                                item.List_Tables = null;
                            }
                        }

                        if (station.Selected)
                        {
                            // Checked per station, so an offline device sets the NoInternet
                            // message and skips the call.
                            if (DeviceHelper.HasInternetConnection)
                            {
                                var resTables = await UserTools.ListTables(store.Storecode, station.Stationcode);
                                if (resTables != null)
                                {
                                    if (resTables.list_floor_table != null)
                                    {
                                        if (resTables.list_floor_table.Length > 0)
                                        {
                                            foreach (var liftab in resTables.list_floor_table)
                                            {
                                                foreach (var compartment in station.Compartment)
                                                {
                                                    if (compartment.compartmentname.ToLower().Equals(liftab.compartment_name.ToLower()))
                                                    {
                                                        // A position of 0 counts as unset, so the first
                                                        // display order the server sends is kept and later
                                                        // ones are ignored.
                                                        if(compartment.position == 0)
                                                        {
                                                            compartment.position = liftab.compartment_display_order;
                                                        }
                                                        if (compartment.List_Tables == null)
                                                        {
                                                            compartment.List_Tables = new List<List_Floor_Table>();
                                                        }
                                                        // A free table takes the free colour; otherwise a
                                                        // printed prebill takes the prebill colour; any
                                                        // other table takes the load colour.
                                                        if (liftab.table_status.Equals("free"))
                                                        {
                                                            liftab.BackgroundColorTable = liftab.compartment_free_colour;

                                                        }
                                                        else if (liftab.table_prebill_printed == true)
                                                        {
                                                            liftab.BackgroundColorTable = liftab.compartment_prebill_colour;
                                                        }
                                                        else
                                                        {
                                                            liftab.BackgroundColorTable = liftab.compartment_load_colour;
                                                        }

                                                        // Only the exact text "Black" gets white text; every
                                                        // other colour gets black text.
                                                        if (liftab.BackgroundColorTable.Equals("Black"))
                                                        {
                                                            liftab.TextColorTable = System.Drawing.Color.White;
                                                        }
                                                        else
                                                        {
                                                            liftab.TextColorTable = System.Drawing.Color.Black;
                                                        }

                                                        error = false;
                                                        Noerror = true;
                                                        // For example, table "5" is shown as "No' 5".
                                                        liftab.table_number = "No' " + liftab.table_number;
                                                        liftab.Stationname = station.Stationname;
                                                        liftab.Stationcode = station.Stationcode;
                                                        liftab.Storename = store.Storename;
                                                        liftab.Storecode = store.Storecode;
                                                        compartment.List_Tables.Add(liftab); 
                                                        // A table goes into the first compartment that
                                                        // matches only, and a table with no matching
                                                        // compartment is dropped.
                                                        break;
                                                    }
                                                }
                                            }

                                        }
                                        else
                                        {
                                            // An empty list from the server counts as a failure
                                            // and overwrites any earlier message.
                                            error = true;
                                            Noerror = false;
                                            StringError = "list_floor_table is empty because :" + resTables.ErrorTitle + ". " + resTables.ErrorContext;
                                        }
                                    }
                                    else
                                    {
                                        error = true;
                                        Noerror = false;
                                        StringError = "list_floor_table is null because :" + resTables.ErrorTitle + ". " + resTables.ErrorContext;
                                    }
                                }
                                else
                                {
                                    error = true;
                                    Noerror = false;
                                    StringError = "resTables is null";
                                }
                            }
                            else
                            {
                                error = true;
                                Noerror = false;
                                StringError = AppStrings.NoInternet;
                            }
                        }
                    }
                }
            }

            foreach (var store in Stores)
            {
                foreach (var station in store.Station)
                {
                    // The sort is stable, so compartments with equal positions keep their order,
                    // and compartments that never matched keep 0 and come first.
                    station.Compartment = station.Compartment.OrderBy(c => c.position).ToList();
                }
            }
            // Waits the configured number of seconds before publishing the tables.
            await Task.Delay(Settings.Delay * 1000);

            // Published only after the wait; for example, a Settings.Delay of 3 gives 3000 ms.
            Tables = Stores;
        }
    }
}
