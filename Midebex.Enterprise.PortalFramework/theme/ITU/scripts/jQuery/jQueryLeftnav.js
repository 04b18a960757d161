/* Left navigation: the nested list the portal writes into #pfsLeftNav becomes a tree; choosing an
   entry follows its link. */
jQuery(function ($) {
    var nav = $("#pfsLeftNav");
    if (!nav.children("ul").length || !$.fn.fancytree) { return; }
    nav.fancytree({
        icon: false,
        activate: function (event, data) {
            if (data.node.data.href) { window.open(data.node.data.href, data.node.data.target || "_self"); }
        }
    });
    nav.fancytree("getTree").visit(function (node) { node.setExpanded(true); });
});
