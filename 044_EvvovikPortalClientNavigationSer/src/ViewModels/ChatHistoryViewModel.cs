/*
 * Backs a paged, sortable, searchable chat history list whose rows are ChatViewModel wrappers. A
 * search or a sort calls GetChatHistoryAsync with reload set, which clears Chats, fetches the
 * total order count once and caches it in totalOrdersCount, then fetches a first chunk of rows.
 * OnScrollChanged appends further chunks while the user scrolls down. The isLoading and IsAutoFill
 * flags stop scroll loads from overlapping a load already running. Init should run before any
 * load, because the mode shapes the filter and the user id is handed to every row.
 */
using Unity;
using FenraNo.CustomControls;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.NavigationService.Commands;
using Evvovik.PortalClient.NavigationService.ViewModels.Helper;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    public class ChatHistoryViewModel : ChatViewModelBase, IChatHistoryViewModel
   {
      #region Properties
      /// <summary>
      /// Serves both the count query and the chunk query in GetChatHistoryAsync.
      /// </summary>
      private readonly IMessageData messageData;

      /// <summary>
      /// ShowChat calls this with the Uid of the selected chat's connected order; while it is
      /// unset, ShowChat does nothing.
      /// </summary>
      public Func<Guid, Task> ShowChatEdit
      {
         get;
         set;
      }

      /// <summary>
      /// Set to true after every load; Reinit sets it to false and then true, because WPF raises no
      /// change when a dependency property is set to its current value.
      /// </summary>
      public bool SearchHasInitialFocus
      {
         get
         {
            return (bool)GetValue(SearchHasInitialFocusProperty);
         }
         set
         {
            this.SetValue(SearchHasInitialFocusProperty, value);
         }
      }

      /// <summary>
      /// Combined with ChatMode into the where filter for chunk queries only; the count query gets
      /// no filter.
      /// </summary>
      public string SearchString
      {
         get
         {
            return (string)GetValue(SearchStringProperty);
         }
         set
         {
            this.SetValue(SearchStringProperty, value);
         }
      }

      /// <summary>
      /// True while a reload refills the grid, which makes OnScrollChanged ignore scrolling;
      /// cleared when loading ends or when OnDataGridRowLoaded sees enough rows.
      /// </summary>
      public bool IsAutoFill
      {
         get
         {
            return (bool)GetValue(IsAutoFillProperty);
         }
         set
         {
            this.SetValue(IsAutoFillProperty, value);
         }
      }

      public ChatModes ChatMode
      {
         get
         {
            return (ChatModes)GetValue(ChatModeProperty);
         }
         set
         {
            this.SetValue(ChatModeProperty, value);
            // Derived here, so ShowLabView is true only for ChatInLab or ChatDual; a binding that
            // sets ChatMode directly skips this setter and leaves ShowLabView unchanged.
            ShowLabView = value == ChatModes.ChatInLab || value == ChatModes.ChatDual;
         }
      }

      private ICommand showChatCommand;
      public ICommand ShowChatCommand
      {
         get
         {
            // Created on first access and cached; the command can execute only while CurrentItem
            // is set.
            return showChatCommand ?? (showChatCommand = new RelayCommand(ShowChat, canShowChat));
         }
      }

      private ICommand searchOrderCommand;
      public ICommand SearchOrderCommand
      {
         get
         {
            return searchOrderCommand ?? (searchOrderCommand = new AsyncRelayCommand(SearchOrderAsync));
         }
      }

      private ICommand sortHistoryCommand;
      public ICommand SortHistoryCommand
      {
         get
         {
            return sortHistoryCommand ?? (sortHistoryCommand = new AsyncRelayCommand(sortHistoryAsync));
         }
      }

      /// <summary>
      /// getSortParameterString maps this to the property path sent with each query; the default is
      /// OrderNumber.
      /// </summary>
      public ChatColumn CurrentSortColumn
      {
         get
         {
            return (ChatColumn)GetValue(CurrentSortColumnProperty);
         }
         set
         {
            this.SetValue(CurrentSortColumnProperty, value);
         }
      }

      /// <summary>
      /// Sent to queries as SortDirection.descending or SortDirection.ascending; the default is
      /// Descending.
      /// </summary>
      public ListSortDirection CurrentListSortDirection
      {
         get
         {
            return (ListSortDirection)GetValue(CurrentListSortDirectionProperty);
         }
         set
         {
            this.SetValue(CurrentListSortDirectionProperty, value);
         }
      }

      /// <summary>
      /// The selected row; every reload that succeeds sets it to the first chat.
      /// </summary>
      public ChatViewModel CurrentItem
      {
         get
         {
            return (ChatViewModel)GetValue(CurrentItemProperty);
         }
         set
         {
            this.SetValue(CurrentItemProperty, value);
         }
      }

      public ObservableCollection<ChatViewModel> Chats
      {
         get
         {
            return (ObservableCollection<ChatViewModel>)GetValue(ChatsProperty);
         }
         set
         {
            this.SetValue(ChatsProperty, value);
         }
      }

      public bool ShowLabView
      {
         get
         {
            return (bool)GetValue(ShowLabViewProperty);
         }
         set
         {
            this.SetValue(ShowLabViewProperty, value);
         }
      }

      /// <summary>
      /// Set by Init and passed to ChatViewModel.InitWithChat for each row.
      /// </summary>
      private Guid currentUserUid = Guid.Empty;
      #endregion
      #region DependencyProperties

      public static readonly DependencyProperty SearchHasInitialFocusProperty = DependencyProperty.Register("SearchHasInitialFocus", typeof(bool), typeof(ChatHistoryViewModel), new PropertyMetadata(false));

      public static readonly DependencyProperty SearchStringProperty = DependencyProperty.Register("SearchString", typeof(string), typeof(ChatHistoryViewModel), new UIPropertyMetadata(""));

      public static readonly DependencyProperty IsAutoFillProperty = DependencyProperty.Register("IsAutoFill", typeof(bool), typeof(ChatHistoryViewModel), new PropertyMetadata(null));

      public static readonly DependencyProperty ChatModeProperty = DependencyProperty.Register("ChatMode", typeof(ChatModes), typeof(ChatHistoryViewModel), new PropertyMetadata(null));

      public static readonly DependencyProperty CurrentSortColumnProperty = DependencyProperty.Register("CurrentSortColumn", typeof(ChatColumn), typeof(ChatHistoryViewModel), new PropertyMetadata(ChatColumn.OrderNumber));

      public static readonly DependencyProperty CurrentListSortDirectionProperty = DependencyProperty.Register("CurrentListSortDirection", typeof(ListSortDirection), typeof(ChatHistoryViewModel), new PropertyMetadata(ListSortDirection.Descending));

      public static readonly DependencyProperty CurrentItemProperty = DependencyProperty.Register("CurrentItem", typeof(ChatViewModel), typeof(ChatHistoryViewModel), new PropertyMetadata(null));

      public static readonly DependencyProperty ChatsProperty = DependencyProperty.Register("Chats", typeof(ObservableCollection<ChatViewModel>), typeof(ChatHistoryViewModel), new PropertyMetadata(null));

      public static readonly DependencyProperty ShowLabViewProperty = DependencyProperty.Register("ShowLabView", typeof(bool), typeof(ChatHistoryViewModel), new PropertyMetadata(true));
      #endregion

      /// <summary>
      /// Cached total from the count query, which runs only while this is zero; it also caps scroll
      /// loading and ends auto-fill in OnDataGridRowLoaded.
      /// </summary>
      protected long totalOrdersCount;
      /// <summary>
      /// Set by OnScrollChanged before it awaits a chunk and cleared by GetChatHistoryAsync, so
      /// only one scroll-triggered load runs at a time.
      /// </summary>
      private bool isLoading;

      #region ctor
      public ChatHistoryViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler, IMessageData messageData) : base(runtimeData, messageHandler)
      {
         this.messageData = messageData;

         // Created up front so that the first load can call Clear and Add on it.
         Chats = new ObservableCollection<ChatViewModel>();
      }
      #endregion

      public void CleanUp()
      {
         if (Chats != null)
         {
            Chats.Clear();
            Chats = null;
         }
      }

      /// <summary>
      /// Stores the mode, which also updates ShowLabView, and the user id that later loads use.
      /// </summary>
      public void Init(ChatModes chatMode, Guid userGuid)
      {
         ChatMode = chatMode;
         currentUserUid = userGuid;
      }

      public void Reinit()
      {
         SearchHasInitialFocus = false;
         SearchHasInitialFocus = true;
      }

      /// <summary>
      /// Declared async void because it is an event handler; exceptions raised in
      /// GetChatHistoryAsync are handled inside it. A chunk loads only when no load is running,
      /// auto-fill is off, fewer rows than the total are loaded and the view scrolled downward. For
      /// example, with 35 orders and 20 rows loaded, scrolling down requests 10 more.
      /// </summary>
      public async void OnScrollChanged(object sender, ScrollChangedEventArgs e)
      {
         if (!isLoading && !IsAutoFill)
         {
            if (Chats == null || Chats.Count < totalOrdersCount)
            {
               //Next chunk
               if (e.VerticalChange > 0)
               {
                  isLoading = true;
                  await GetChatHistoryAsync(false);
               }
            }
         }
      }

      public void OnDataGridRowLoaded(object sender, DataGridRowEventArgs e)
      {
         // Ends auto-fill once 19 rows exist, or sooner when every order is loaded; for example,
         // with 5 orders it ends at the fifth row.
         if (Chats.Count >= 19 || Chats.Count >= totalOrdersCount)
         {
            IsAutoFill = false;
         }
      }

      public void ShowChat(object order)
      {
         // Reads the selected row instead of the command parameter.
         var chat = CurrentItem?.Chat;
         if (chat != null && ShowChatEdit != null)
         {
            ShowChatEdit(chat.ConnectedOrder.Uid);
         }
      }

      public async Task SearchOrderAsync(object chat)
      {
         // A search always reloads from the first chunk rather than appending.
         await GetChatHistoryAsync(true);
         SearchHasInitialFocus = true;
      }

      public async Task GetChatHistoryAsync(bool isReload, IChatOverviewViewModel covm = null)
      {
         try
         {
            // A reload clears the list and raises IsAutoFill so that scroll events during the
            // refill start no extra loads.
            if (isReload)
            {
               IsAutoFill = true;
               Chats.Clear();
            }

            try
            {
               // The count query passes true, skip 0 and take int.MaxValue, and only its
               // TotalCount is read. If the call throws, result keeps its default status, so the
               // count stays zero.
               if (totalOrdersCount == 0)
               {
                  GetChatOrdersResult result = new GetChatOrdersResult();
                  try
                  {
                     result = await messageData.GetChatHistoryAsync(true, 0, int.MaxValue, getSortParameterString(CurrentSortColumn), CurrentListSortDirection == ListSortDirection.Descending ? SortDirection.descending : SortDirection.ascending);
                  }
                  catch (Exception countException)
                  {
                     messageHandler.HandleException(countException);
                  }
                  if (result.Status == GetChatOrdersResultCode.GetChatOrdersSuccessful)
                  {
                     totalOrdersCount = result.TotalCount;
                  }
               }

               // With nothing to show, both flags are cleared so a later scroll or search can
               // start a load.
               if (totalOrdersCount == 0)
               {
                  IsAutoFill = false;
                  isLoading = false;
               }
               else
               {
                  int skip = 0;
                  int take = 0;

                  // The first chunk takes 20 rows and each later chunk takes 10.
                  if (Chats == null || Chats.Count == 0)
                  {
                     skip = 0;
                     take = 20;
                  }
                  else
                  {
                     skip = Chats.Count / 10;
                     take = 10;
                  }

                  var filter = ChatHelper.GetWhereFilterForChatList(SearchString, ChatMode);

                  GetChatOrdersResult result1 = new GetChatOrdersResult();
                  try
                  {
                     result1 = await messageData.GetChatHistoryAsync(false, skip, take, getSortParameterString(CurrentSortColumn), CurrentListSortDirection == ListSortDirection.Descending ? SortDirection.descending : SortDirection.ascending, filter);
                  }
                  catch (Exception chunkException)
                  {
                     messageHandler.HandleException(chunkException);
                  }
                  // If the call failed, no rows are added, but the flags below are still cleared.
                  if (result1.Status == GetChatOrdersResultCode.GetChatOrdersSuccessful)
                  {
                     foreach (var chat in result1.Chats)
                     {
                        // Marks the chat as received when the order's contractor Uid equals the
                        // Uid of the current user's company.
                        chat.UserIsReceiverOfOrder = chat.ConnectedOrder?.Contractor?.Uid == runtimeData.User?.Company?.Uid;
                        var chatVM = new ChatViewModel(runtimeData, messageHandler);
                        chatVM.InitWithChat(chat, currentUserUid);
                        Chats.Add(chatVM);
                     }

                     if (isReload)
                     {
                        // FirstOrDefault leaves no selection when the reload returned no rows.
                        CurrentItem = Chats.FirstOrDefault();
                     }
                  }

                  isLoading = false;
                  IsAutoFill = false;
               }
            }
            catch (Exception ex)
            {
               messageHandler.HandleException(ex);
            }

            // Inner failures are caught above, so the toggle buttons are re-enabled after both
            // successful and failed loads.
            if (covm != null)
            {
               covm.EnableToggleButtons(true);
            }

            SearchHasInitialFocus = true;
         }
         catch (Exception ex)
         {
            messageHandler.HandleException(ex);
         }
      }
      #region Private Methods
      /// <summary>
      /// Null or Ascending switches to Descending and anything else to Ascending. The new direction
      /// is written back into the parameter so the sorting control can show it. SortMemberPath must
      /// name a ChatColumn member or Enum.Parse throws. A valid sort then reloads from the first
      /// chunk.
      /// </summary>
      private async Task sortHistoryAsync(object parameter)
      {
         FenraNo.CustomControls.SiISortedCommandParameter sortParameter = parameter as FenraNo.CustomControls.SiISortedCommandParameter;
         if (sortParameter != null)
         {
            if (sortParameter.SortDirection == null || sortParameter.SortDirection == ListSortDirection.Ascending)
            {
               CurrentListSortDirection = ListSortDirection.Descending;
               sortParameter.SortDirection = ListSortDirection.Descending;
            }
            else
            {
               CurrentListSortDirection = ListSortDirection.Ascending;
               sortParameter.SortDirection = ListSortDirection.Ascending;
            }
            CurrentSortColumn = (ChatColumn)Enum.Parse(typeof(ChatColumn), sortParameter.SortMemberPath);
            await GetChatHistoryAsync(true);
         }
      }

      /// <summary>
      /// Builds a dotted path from nameof. For example, Lab yields "ConnectedOrder.Contractor.Name"
      /// and Dentist yields "ConnectedOrder.Purchaser.Name". Any other column throws
      /// ArgumentOutOfRangeException.
      /// </summary>
      private string getSortParameterString(ChatColumn column)
      {
         var retVal = string.Empty;
         switch (column)
         {
            case ChatColumn.OrderNumber:
               retVal = $"{nameof(Chat.ConnectedOrder)}.{nameof(Order.OrderNumber)}";
               break;
            case ChatColumn.Lab:
               retVal = $"{nameof(Chat.ConnectedOrder)}.{nameof(Order.Contractor)}.{nameof(Company.Name)}";
               break;
            case ChatColumn.Dentist:
               retVal = $"{nameof(Chat.ConnectedOrder)}.{nameof(Order.Purchaser)}.{nameof(Company.Name)}";
               break;
            default:
               throw new ArgumentOutOfRangeException($"Argument not valid: {column}");
         }
         return retVal;
      }

      /// <summary>
      /// Evaluated by RelayCommand as the CanExecute check, so ShowChatCommand is disabled while no
      /// row is selected.
      /// </summary>
      private bool canShowChat(object parameter)
      {
         return CurrentItem != null;
      }
      #endregion
   }
}
