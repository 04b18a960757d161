/* STA4JS: the portal's page script. Font size, page width, e-mail and refresh links, the left
   navigation height, the site map filter and the TCOM theme's drop-down menus. */
var STA4JS = STA4JS || {};
STA4JS.jq = { refreshButtonClick: function () { window.location.reload(); } };
STA4JS.filterSiteMap = function (text) {
    jQuery(".PFS_SITEMAP li").each(function () {
        jQuery(this).toggle(jQuery(this).text().toLowerCase().indexOf(text.toLowerCase()) >= 0);
    });
};
function pfsSetCookie(name, value) { document.cookie = name + "=" + value + "; path=/"; }
function pfsGetCookie(name) {
    var m = document.cookie.match(new RegExp("(^|; )" + name + "=([^;]*)"));
    return m ? m[2] : null;
}
/* The large and medium sheets apply under a body class, so switching is a class change. */
function setFontStyleSheet(size) {
    document.body.className = document.body.className.replace(/\s*pfsFont\w+/g, "") + " pfsFont" + size;
    pfsSetCookie("pfsFontSize", size);
}
function textimageSwapper(size, state) {
    var img = document.getElementById(size + "TextImage");
    if (img) { img.className = state == "on" ? "pfsFontSizeOn" : ""; }
}
/* The server reads the pageWidth cookie on the next request. */
function setPageWidth(width) { pfsSetCookie("pageWidth", width); window.location.reload(); }
function emailPage() {
    window.location.href = "mailto:?subject=" + encodeURIComponent(document.title) + "&body=" + encodeURIComponent(window.location.href);
}
function setLeftNavHeight() {
    jQuery("#leftNavigationContainer").css("min-height", jQuery("#pfsContent").height());
}
/* The left navigation's expand control widens it for deeper trees. */
function toggleLeftNav() { jQuery("#leftNavigationContainer").toggleClass("pfsLeftNavWide"); }
/* TCOM theme: drop-down menus are divs shown beside the hovered item. */
var pfsOpenMenus = [];
function hideDropDown(level) {
    while (pfsOpenMenus.length >= level) { jQuery(pfsOpenMenus.pop()).hide(); }
}
function showDropDown(divId, itemId, level) {
    hideDropDown(level);
    var item = jQuery("#" + itemId), div = jQuery("#" + divId);
    div.css({ position: "absolute", left: item.offset().left, top: item.offset().top + item.outerHeight() }).show();
    div.off("mouseenter mouseleave").hover(function () { div.show(); }, function () { div.hide(); });
    pfsOpenMenus.push(div[0]);
}
function MouseOverMenuElement(el, level, id) { el.className = "subMenuOn"; }
function MouseOutMenuElement(el, level, id) { el.className = "subMenuOff"; }
function PFSTabClick(navId) { pfsSetCookie("pfsNavTab", navId); }
jQuery(function () {
    var size = pfsGetCookie("pfsFontSize");
    if (size) { setFontStyleSheet(size); }
});
