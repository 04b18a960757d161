/* PortalFrameworkSystem: resets the zoom of older Internet Explorer, so keyboard navigation
   behaves as in other browsers. */
if (document.documentMode && document.body) { document.body.style.zoom = 1; }
