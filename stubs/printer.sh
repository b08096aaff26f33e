#!/usr/bin/env bash
# Stand-in for the ticket printer, a device: Debian's CUPS with its virtual PDF printer as the default
# queue, so that what the game prints comes out as a PDF in ~/PDF. Installs what is missing, starts
# cupsd when it doesn't answer and adds the queue.
set -eu
need=""
command -v cupsd >/dev/null || need="$need cups"
[ -x /usr/lib/cups/backend/cups-pdf ] || need="$need printer-driver-cups-pdf"
if [ -n "$need" ]; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
running() { lpstat -r 2>/dev/null | grep -q "scheduler is running"; }
if ! running; then
  mkdir -p /run/cups
  cupsd
  for i in $(seq 1 50); do running && break; sleep 0.2; done
fi
lpadmin -p TicketPrinter -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d TicketPrinter
lpstat -d
