/* Stand-in for the dynatabs jQuery plugin, which is not served by any registry: only the calls the
   portal's page tab script (012 TabView) makes. $(list).dynatabs(options) keeps the options on the
   tab list and opens the tab at options.defaultTab; $.addDynaTab({ tabID, type: 'div', divID,
   tabTitle }) adds a tab to the list that shows its div and hides the other tabs' divs. */
(function ($) {
    $.fn.dynatabs = function (options) {
        return this.each(function () {
            var tabs = $(this), settings = $.extend(tabs.data('dynatabs') || {}, options);
            tabs.data('dynatabs', settings);
            var items = tabs.children('li.dynaTab');
            if (items.length > 0 && settings.defaultTab >= 0) {
                items.eq(Math.min(settings.defaultTab, items.length - 1)).click();
            }
        });
    };
    $.addDynaTab = function (tab) {
        var tabs = $('#' + tab.tabID);
        var item = $('<li class="dynaTab"/>').append($('<a href="#"/>').text(tab.tabTitle)).data('divID', tab.divID);
        item.click(function (e) {
            e.preventDefault();
            tabs.children('li.dynaTab').removeClass('selected').each(function () { $('#' + $(this).data('divID')).hide(); });
            item.addClass('selected');
            $('#' + tab.divID).show();
        });
        tabs.append(item);
    };
})(jQuery);
